/*
 * Registers the Files API SDK in a service collection: a singleton client facade,
 * client-credentials token management under the name "filesToken", and Refit clients that all
 * share one base URL. The IConfiguration overload binds the credentials and then delegates to the
 * credentials overload. Five API interfaces are registered through AddRefitClientAuthenticated
 * with the token name, while the monitor API uses plain AddRefitClient.
 */
using System;
using System.Collections.Generic;
using Files.Api.Sdk.Apis;
using VELNONOR.Chassis.Core.Configuration;
using VELNONOR.Chassis.HttpClient.Authentication;
using VELNONOR.Chassis.HttpClient.Authentication.Extensions;
using VELNONOR.Chassis.HttpClient.SDK;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Refit;

namespace Files.Api.Sdk.DependencyInjection
{
    public static class FilesSdkExtensions
    {
        public static IServiceCollection AddFilesApiSdk(this IServiceCollection services,
            FilesSdkCredentials sdkCredentials)
        {
            // The facade's constructor needs the five Refit interfaces registered below, and the
            // container only resolves them when the facade is first requested.
            services.AddSingleton<IFilesSdkClient, FilesSdkClient>();
            // The "filesToken" name here must match the name passed to each
            // AddRefitClientAuthenticated call below.
            var credentialsTokenRequest = new List<CredentialsTokenRequest>
            {
                new CredentialsTokenRequest(
                    "filesToken",
                    sdkCredentials.ClientId,
                    sdkCredentials.ClientSecret,
                    sdkCredentials.Scopes
                )
            };
            services.AddAccessTokenManagement(sdkCredentials.Authority, credentialsTokenRequest);
            // With Multi, a collection query parameter is sent as repeated keys, such as
            // ids=1&ids=2, instead of one comma-joined value.
            var refitSettings = new RefitSettings
            {
                CollectionFormat = CollectionFormat.Multi
            };
            // The lambda runs when an HttpClient is built, so a null or relative ApiUrl throws at
            // resolution time, not here.
            services.AddRefitClientAuthenticated<IFilesContextApi>("filesToken",
                    refitSettings)
                .ConfigureHttpClient(c => c.BaseAddress = new Uri(sdkCredentials.ApiUrl)); 
            services.AddRefitClientAuthenticated<ICdnApi>("filesToken",
                    refitSettings)
                .ConfigureHttpClient(c => c.BaseAddress = new Uri(sdkCredentials.ApiUrl));
            services.AddRefitClientAuthenticated<ICdnConfigurationApi>("filesToken",
                    refitSettings)
                .ConfigureHttpClient(c => c.BaseAddress = new Uri(sdkCredentials.ApiUrl));
            services.AddRefitClientAuthenticated<IStorageApi>("filesToken",
                    refitSettings)
                .ConfigureHttpClient(c => c.BaseAddress = new Uri(sdkCredentials.ApiUrl));
            services.AddRefitClientAuthenticated<IStorageConfigurationApi>("filesToken",
                    refitSettings)
                .ConfigureHttpClient(c => c.BaseAddress = new Uri(sdkCredentials.ApiUrl));
            
            // The monitor client gets no token name and is not exposed by FilesSdkClient.
            var monitorApi = services.AddRefitClient<IMonitorApi>(refitSettings);
            monitorApi.ConfigureHttpClient(c => c.BaseAddress = new Uri(sdkCredentials.ApiUrl));
            return services;
        }

        public static IServiceCollection AddFilesApiSdk(this IServiceCollection services, IConfiguration config)
        {
            services.AddConfigurationOfT<FilesSdkCredentials>(config);
            // The values are read once here to build the registrations, so later configuration
            // changes do not alter the base URL or credentials.
            var sdkCredentials = config.BindConfig<FilesSdkCredentials>();
            return AddFilesApiSdk(services, sdkCredentials);
        }
    }
}
