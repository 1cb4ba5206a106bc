using System.IO;
using System.Linq;
using Velnonor.Licensing.Logging;
using Xunit;

namespace Velnonor.Tests.Logging
{
    public class LogBuilderTests
    {
        [Fact]
        public void Log_line_lands_in_the_folder_given_to_LogBuilder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                LogBuilder.AddLogging(folder);

                Log.For<LogBuilderTests>().Information("Service starting {Port}", 4550);
                Serilog.Log.CloseAndFlush();

                var text = File.ReadAllText(Directory.GetFiles(folder).Single());
                Assert.Contains("Service starting 4550", text);
                Assert.Contains(typeof(LogBuilderTests).FullName, text);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
