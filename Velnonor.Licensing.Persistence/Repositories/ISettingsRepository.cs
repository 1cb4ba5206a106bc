using Velnonor.Licensing.Core.LicensingSettings;

namespace Velnonor.Licensing.Persistence.Repositories
{
    public interface ISettingsRepository
    {
        /// <summary>
        /// The service's settings; a setting never stored keeps its default.
        /// </summary>
        ServiceSettings GetServiceSettings();

        /// <summary>
        /// Stores the value of the setting, adding it as a service setting if it is new.
        /// </summary>
        void Update(string key, string value);
    }
}
