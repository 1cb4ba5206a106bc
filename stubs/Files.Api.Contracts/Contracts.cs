// Stand-in for the Files API contracts package (Files.Api.Contracts, not served): the request and
// response classes of version 1 that the Files API SDK (003) sends and reads. Only the members that
// some code here reads or writes are declared; the other classes are empty.
using System;

namespace Files.Api.Contracts.V1.Cdn.Commands.CreateCdn
{
    /// <summary>
    /// Declares the contract classes in namespaces that follow the version 1 routes; a file
    /// context's Name and Guid Id are the only members.
    /// </summary>
    public class CreateCdnCommandApi { }
    public class CreateCdnResponseApi { }
}

namespace Files.Api.Contracts.V1.Cdn.Queries.GetCdnById
{
    public class CdnResponseApi { }
}

namespace Files.Api.Contracts.V1.CdnCredentials.Commands.CreateCdnCredentials
{
    public class CreateCdnCredentialsCommandApi { }
    public class CreateCdnCredentialsResponseApi { }
}

namespace Files.Api.Contracts.V1.CdnCredentials.Queries.GetCdnCredentialsById
{
    public class CdnCredentialsResponseApi { }
}

namespace Files.Api.Contracts.V1.CdnConfigurations.Commands.UpsertStorageConfiguration
{
    public class UpsertCdnConfigurationCommandApi { }
    public class UpsertCdnConfigurationResponseApi { }
}

namespace Files.Api.Contracts.V1.CdnConfigurations.Queries.GetCdnConfiguration
{
    public class CdnConfigurationResponseApi { }
}

namespace Files.Api.Contracts.V1.CdnTokens.Queries.GetCdnToken
{
    public class CdnTokenResponseApi { }
}

namespace Files.Api.Contracts.V1.FileContexts.Commands.CreateFileContext
{
    public class CreateFileContextCommandApi
    {
        public string Name { get; set; }
    }

    public class CreateFileContextResponseApi
    {
        public Guid Id { get; set; }
    }
}

namespace Files.Api.Contracts.V1.FileContexts.Queries.GetFileContextById
{
    public class FileContextResponseApi
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}

namespace Files.Api.Contracts.V1.Files.Commands.CreateFile
{
    public class CreateFileCommandApi { }
    public class CreateFileResponseApi { }
}

namespace Files.Api.Contracts.V1.Files.Queries.GetFileById
{
    public class FileResponseApi { }
}

namespace Files.Api.Contracts.V1.Files.Queries.GetFileByContextAndHash
{
    public class GetFilesByContextAndHashesQueryApi { }
}

namespace Files.Api.Contracts.V1.Files.Queries.GetFilesDifferential
{
    public class GetFilesDifferentialQueryApi { }
}

namespace Files.Api.Contracts.V1.StorageConfigurations.Commands.UpsertStorageConfiguration
{
    public class UpsertStorageConfigurationCommandApi { }
    public class UpsertStorageConfigurationResponseApi { }
}

namespace Files.Api.Contracts.V1.StorageConfigurations.Queries.GetStorageConfiguration
{
    public class StorageConfigurationResponseApi { }
}

namespace Files.Api.Contracts.V1.StorageTokens.Queries.GetStorageToken
{
    public class StorageTokenResponseApi { }
}

namespace Files.Api.Contracts.V1.Storages.Commands.CreateStorage
{
    public class CreateStorageCommandApi { }
    public class CreateStorageResponseApi { }
}

namespace Files.Api.Contracts.V1.Storages.Queries.GetStorageById
{
    public class StorageResponseApi { }
}

namespace Files.Api.Contracts.V1.StorageCredentials.Commands.CreateStorageCredentials
{
    public class CreateStorageCredentialsCommandApi { }
    public class CreateStorageCredentialsResponseApi { }
}

namespace Files.Api.Contracts.V1.StorageCredentials.Queries.GetStorageCredentialsById
{
    public class StorageCredentialsResponseApi { }
}
