using System.Resources;
using System.Windows.Data;

namespace Velnonor.Licensing.UI.Culture
{
    /// <summary>
    /// Binding for localized strings
    /// </summary>
    public class LocalizationExtension : Binding
    {
        /// <summary>
        /// Creates a new localization extension
        /// </summary>
        /// <param name="name">Resource key of the string</param>
        public LocalizationExtension(string name) : base($"[{name}]")
        {
            // OneWay is enough because the indexer is read-only. Using TranslationSource as the
            // source lets its change event refresh every localized string.
            this.Mode = BindingMode.OneWay;
            this.Source = TranslationSource.Instance;
        }
    }
}
