/*
 * Checks that the generated resource properties return the embedded English text, including a
 * format string that takes a machine name.
 */
using Velnonor.Licensing.I18n.Properties;
using Xunit;

namespace Velnonor.Tests.I18n
{
  public class ResourcesTests
  {
    [Fact]
    public void Designer_property_returns_the_text_embedded_under_its_key()
    {
      Assert.Equal("License Manager", Resources.General_LicenseManager);
      Assert.Equal("Network configuration of HOST", string.Format(Resources.LicensingWizard_NetworkConfigurationMachine, "HOST"));
    }
  }
}
