/*
 * Groups the five authenticated Refit API clients behind one facade so callers can inject a single
 * IFilesSdkClient. The monitor API is not exposed here.
 */
using Files.Api.Sdk.Apis;

namespace Files.Api.Sdk
{
    public interface IFilesSdkClient
    {
        IFilesContextApi FilesContext { get; }
        ICdnApi Cdn { get; }
        ICdnConfigurationApi CdnConfiguration { get; }
        IStorageApi Storage { get; }
        IStorageConfigurationApi StorageConfiguration { get; }
    }

    public class FilesSdkClient : IFilesSdkClient
    {
        public IFilesContextApi FilesContext { get; }
        public ICdnApi Cdn { get; }
        public ICdnConfigurationApi CdnConfiguration { get; }
        public IStorageApi Storage { get; }
        public IStorageConfigurationApi StorageConfiguration { get; }

        /// <summary>
        /// The container supplies each Refit client registered in AddFilesApiSdk, and the
        /// constructor only stores them without creating or disposing anything.
        /// </summary>
        public FilesSdkClient(IFilesContextApi filesContext, ICdnApi cdn, ICdnConfigurationApi cdnConfiguration,
            IStorageApi storage, IStorageConfigurationApi storageConfiguration)
        {
            FilesContext = filesContext;
            Cdn = cdn;
            CdnConfiguration = cdnConfiguration;
            Storage = storage;
            StorageConfiguration = storageConfiguration;
        }
    }
}
