/*
 * Reads a file of feature names, one per line, and reports whether an enum value is listed.
 * Initialize builds and stores the shared instance; Instance returns it, throwing if Initialize
 * was never called.
 */
using System;
using System.IO;
using System.Linq;

namespace Velnonor.Licensing.ExperimentalFeatures
{
    public class ExperimentalFeatureAPI : IExperimentalFeatureAPI
    {
        private string[] _toggledFeatureIds;
        private static IExperimentalFeatureAPI _instance;
        private string _filePath;

        private ExperimentalFeatureAPI(string filePath)
        {
            _filePath = filePath;
            LoadFeatureIds();
        }

        public bool GetIsActive(ExperimentalFeatures feature)
        {
            // Matches the enum name exactly and case-sensitively, so a listed line with spaces
            // around it never counts.
            return _toggledFeatureIds.Contains(feature.ToString());
        }

        public static IExperimentalFeatureAPI Initialize(string filePath)
        {
            // Each call replaces the shared instance and reads the file again.
            _instance = new ExperimentalFeatureAPI(filePath);

            return _instance;
        }

        public static IExperimentalFeatureAPI Instance()
        {
            if(_instance == null)
            {
                throw new InvalidOperationException("Must call initialize first before trying to use the instance");
            }

            return _instance;
        }

        private void LoadFeatureIds()
        {
            if(File.Exists(_filePath))
            {
                var lines = File.ReadAllLines(_filePath);
                _toggledFeatureIds = lines.Where(line => !string.IsNullOrWhiteSpace(line.Trim())).ToArray();
            }
            else
            {
                // Without the file, every feature reports inactive.
                _toggledFeatureIds = new string[] { };
            }
        }
    }
}
