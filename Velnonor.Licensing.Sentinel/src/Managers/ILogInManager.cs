/*
 * Declares per-client login tracking, with clients identified by a Guid: recording
 * LoggedInHaspProduct entries, logging clients out, and answering login questions for sets of
 * LicenseFeature.
 */
using System;
using System.Collections.Generic;
using Velnonor.Licensing.Models;
using Velnonor.Licensing.Sentinel.Model;

namespace Velnonor.Licensing.Sentinel.Managers
{
    public interface ILogInManager
    {
        bool HasAnyLoggedInProduct(Guid clientId);

        void AddLoggedInProduct(Guid clientId, LoggedInHaspProduct loggedInProduct);

        void LogoutAndRemoveClient(Guid clientId);

        LoginState GetLoginState(Guid clientId, IEnumerable<LicenseFeature> features);

        IEnumerable<LicenseFeature> GetMissingFeatures(Guid clientId, IEnumerable<LicenseFeature> features);

        bool Logout(Guid clientId, IEnumerable<LicenseFeature> features);

        (string containerId, int productId) GetLoggedInContext(Guid clientId);

        /// <summary>
        /// Returns a map from int keys to bool values, unlike the single LoginState above.
        /// </summary>
        IReadOnlyDictionary<int, bool> GetDetailedLoginState(Guid clientId, IEnumerable<LicenseFeature> features);

        IEnumerable<string> GetAllLoggedInHaspIds();
    }
}
