/*
 * Reads feature names from a text file in the licensing root folder once, in the constructor, and
 * reports whether an enum feature is listed there.
 */
using Velnonor.Licensing.Logging;
using System;
using System.IO;
using System.Linq;

namespace Velnonor.Licensing.ExperimentalFeatures
{
    public class ExperimentalFeature : IExperimentalFeature
    {
        private readonly string _filePath;
        /// <summary>
        /// Stays empty when the file is missing, so every feature then reads as inactive.
        /// </summary>
        private string[] _toggledFeatureIds = Array.Empty<string>();

        public ExperimentalFeature()
        {
            _filePath = Path.Combine(LicensingFolder.RootFolder, "ExperimentalFeatures.txt");
            LoadFeatureIds();
        }

        public bool GetIsActive(ExperimentalFeaturesNames feature)
        {
            return _toggledFeatureIds.Contains(feature.ToString());
        }

        private void LoadFeatureIds()
        {
            if (File.Exists(_filePath))
            {
                var lines = File.ReadAllLines(_filePath);
                // Blank lines are dropped but the rest are kept untrimmed and matched
                // case-sensitively, so " Detach" or "detach" would not enable Detach.
                _toggledFeatureIds = lines.Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
            }
        }
    }
}
