// Stand-in for the configuration of the local Sentinel licence manager that the Admin API
// (SafeNet.Sentinel, not served) reads and changes. The settings live in this process and are
// saved to a file under the licensing data folder when an action asks for writeconfig; the file is
// read again when another process has saved it since.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SafeNet.Sentinel
{
    internal class LicenseManagerConfiguration
    {
        internal static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Velnonor", "Licensing", "Sentinel", "license_manager_config.xml");

        private static readonly string[] BoolSettings = { "enabledetach", "accesstoremote", "broadcastsearch" };
        private static readonly string[] NumberSettings = { "detachmaxdays", "reservedseats", "reservedpercent" };
        private static readonly string[] RemoteAccessValues = { "0", "secure", "split", "anyone" };
        private static readonly Dictionary<string, string> ListClearElements = new Dictionary<string, string>
        {
            { "serveraddrs_clear", "serveraddr" },
            { "access_restrictions_clear", "access_restriction" }
        };

        private static readonly object Sync = new object();
        private static LicenseManagerConfiguration _current = new LicenseManagerConfiguration();
        private static DateTime _fileStamp;

        private readonly Dictionary<string, string> _settings = new Dictionary<string, string>
        {
            { "friendlyname", Environment.MachineName },
            { "detachmaxdays", "0" },
            { "reservedseats", "0" },
            { "reservedpercent", "0" },
            { "enabledetach", "0" },
            { "accesstoremote", "0" },
            { "broadcastsearch", "0" },
            { "accessfromremote", "0" }
        };

        private readonly Dictionary<string, List<string>> _lists = new Dictionary<string, List<string>>
        {
            { "serveraddr", new List<string>() },
            { "access_restriction", new List<string>() }
        };

        /// <summary>Takes in the settings another process saved since this one last read or wrote them.</summary>
        internal static void Refresh()
        {
            lock (Sync)
            {
                if (!File.Exists(FilePath) || File.GetLastWriteTimeUtc(FilePath) == _fileStamp)
                {
                    return;
                }
                var loaded = new LicenseManagerConfiguration();
                try
                {
                    if (loaded.Apply(XElement.Load(FilePath), out _) == AdminStatus.StatusOk)
                    {
                        _current = loaded;
                    }
                }
                catch (XmlException)
                {
                }
                _fileStamp = File.GetLastWriteTimeUtc(FilePath);
            }
        }

        /// <summary>The config element holding the asked settings; "*" asks for all of them.</summary>
        internal static AdminStatus Read(IEnumerable<string> names, out XElement config)
        {
            lock (Sync)
            {
                config = new XElement("config");
                foreach (var name in names)
                {
                    if (name == "*")
                    {
                        config.Add(_current.ToXml().Elements());
                    }
                    else if (_current._settings.TryGetValue(name, out var value))
                    {
                        config.Add(new XElement(name, value));
                    }
                    else if (_current._lists.TryGetValue(name, out var list))
                    {
                        config.Add(list.Select(item => new XElement(name, item)));
                    }
                    else
                    {
                        return AdminStatus.ElementUndefined;
                    }
                }
                return AdminStatus.StatusOk;
            }
        }

        /// <summary>Applies every change of a config action, or none of them when one is refused.</summary>
        internal static AdminStatus Change(XElement action)
        {
            lock (Sync)
            {
                if (action.Name != "config")
                {
                    return AdminStatus.ElementUndefined;
                }
                var changed = _current.Copy();
                var status = changed.Apply(action, out var write);
                if (status != AdminStatus.StatusOk)
                {
                    return status;
                }
                _current = changed;
                if (!write)
                {
                    return AdminStatus.StatusOk;
                }
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    _current.ToXml().Save(FilePath);
                    _fileStamp = File.GetLastWriteTimeUtc(FilePath);
                    return AdminStatus.StatusOk;
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    return AdminStatus.UpdateError;
                }
            }
        }

        private AdminStatus Apply(XElement action, out bool write)
        {
            write = false;
            foreach (var element in action.Elements())
            {
                var name = element.Name.LocalName;
                var value = element.Value.Trim();
                if (name == "writeconfig")
                {
                    write = true;
                }
                else if (ListClearElements.TryGetValue(name, out var listName))
                {
                    _lists[listName].Clear();
                }
                else if (_lists.TryGetValue(name, out var list))
                {
                    if (!IsListValue(name, value))
                    {
                        return AdminStatus.BadValue;
                    }
                    list.Add(value);
                }
                else if (_settings.ContainsKey(name))
                {
                    var setting = SettingValue(name, value);
                    if (setting == null)
                    {
                        return AdminStatus.BadValue;
                    }
                    _settings[name] = setting;
                }
                else
                {
                    return AdminStatus.ElementUndefined;
                }
            }
            return AdminStatus.StatusOk;
        }

        private static bool IsListValue(string name, string value)
        {
            if (value.Length == 0)
            {
                return false;
            }
            return name != "access_restriction"
                   || ((value.StartsWith("allow=") || value.StartsWith("deny=")) && value.IndexOf('=') < value.Length - 1);
        }

        /// <summary>The stored form of a setting's value, or null when the value does not fit the setting.</summary>
        private static string SettingValue(string name, string value)
        {
            if (BoolSettings.Contains(name))
            {
                switch (value.ToLowerInvariant())
                {
                    case "1":
                    case "true":
                        return "1";
                    case "0":
                    case "false":
                        return "0";
                    default:
                        return null;
                }
            }
            if (NumberSettings.Contains(name))
            {
                return int.TryParse(value, out var number) && number >= 0 ? number.ToString() : null;
            }
            if (name == "accessfromremote")
            {
                return RemoteAccessValues.FirstOrDefault(v => v == value.ToLowerInvariant());
            }
            return value;
        }

        private LicenseManagerConfiguration Copy()
        {
            var copy = new LicenseManagerConfiguration();
            foreach (var setting in _settings)
            {
                copy._settings[setting.Key] = setting.Value;
            }
            foreach (var list in _lists)
            {
                copy._lists[list.Key].AddRange(list.Value);
            }
            return copy;
        }

        private XElement ToXml()
        {
            return new XElement("config",
                _settings.Select(s => new XElement(s.Key, s.Value)),
                _lists.SelectMany(l => l.Value.Select(item => new XElement(l.Key, item))));
        }
    }
}
