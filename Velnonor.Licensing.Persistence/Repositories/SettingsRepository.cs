/*
 * Reads and writes settings as name/value text rows. GetServiceSettings loads the service-type
 * rows into a name-to-value map and parses the two known names into a ServiceSettings; Update
 * writes any name.
 */
using System;
using System.Linq;
using Velnonor.Licensing.Core.LicensingSettings;

namespace Velnonor.Licensing.Persistence.Repositories
{
    internal class SettingsRepository : ISettingsRepository
    {
        private readonly Func<LicensingContext> _createContext;

        public SettingsRepository(Func<LicensingContext> createContext)
        {
            _createContext = createContext;
        }

        public ServiceSettings GetServiceSettings()
        {
            using var context = _createContext();
            // ToDictionary cannot meet a duplicate name here, since Name is the table key.
            var settings = context.Settings.Where(x => x.Type == LicensingSettingType.Service).ToDictionary(x => x.Name, x => x.Value);

            var serviceSettings = new ServiceSettings();
            // A missing or unparseable value leaves the ServiceSettings default; the date is
            // parsed with the current culture.
            if (settings.TryGetValue(nameof(ServiceSettings.LastAutoUpdateDate), out var date) && DateTime.TryParse(date, out var lastAutoUpdateDate)) {
                serviceSettings.LastAutoUpdateDate = lastAutoUpdateDate;
            }

            // The seeded "1" gives AutoUpdatePeriodicity 1, while a value such as "abc" is
            // ignored.
            if (settings.TryGetValue(nameof(ServiceSettings.AutoUpdatePeriodicity), out var days) && int.TryParse(days, out var periodicity)) {
                serviceSettings.AutoUpdatePeriodicity = periodicity;
            }

            return serviceSettings;
        }

        public void Update(string key, string value)
        {
            using var context = _createContext();
            var setting = context.Settings.FirstOrDefault(x => x.Name == key);
            if (setting == null) {
                // A new name is always stored as a service setting, so GetServiceSettings will
                // load it.
                context.Settings.Add(new LicensingSetting { Name = key, Value = value, Type = LicensingSettingType.Service });
            }
            else {
                setting.Value = value;
            }

            context.SaveChanges();
        }
    }
}
