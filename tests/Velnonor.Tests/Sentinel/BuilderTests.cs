using Velnonor.Licensing.Sentinel.Builders;
using Xunit;

namespace Velnonor.Tests.Sentinel
{
    /// <summary>The scope and format documents that every runtime query is made of.</summary>
    public class BuilderTests
    {
        private const string Declaration = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";

        [Fact]
        public void And_scope_nests_each_condition_in_the_previous_one()
        {
            var scope = new HaspScopeBuilder().And().LicenseManager("localhost").And().HaspId("123456").Build();

            Assert.Equal(Declaration + "<haspscope><license_manager hostname=\"localhost\"><hasp id=\"123456\" /></license_manager></haspscope>", scope);
        }

        [Fact]
        public void Or_scope_keeps_the_conditions_side_by_side()
        {
            var scope = new HaspScopeBuilder().Or().HaspId("123456").ProductId("7").Build();

            Assert.Equal(Declaration + "<haspscope><hasp id=\"123456\" /><product id=\"7\" /></haspscope>", scope);
        }

        [Fact]
        public void Format_lists_the_attributes_asked_of_each_element()
        {
            var format = new HaspFormatBuilder("haspformat").AddRoot("hasp_info")
                .AddElement("license_manager").AddAttribute("hostname")
                .AddElement("hasp").AddAttribute("id").Build();

            Assert.Equal(Declaration + "<haspformat root=\"hasp_info\"><license_manager><attribute name=\"hostname\" />"
                         + "<hasp><attribute name=\"id\" /></hasp></license_manager></haspformat>", format);
        }
    }
}
