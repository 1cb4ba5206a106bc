using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Velnonor.Licensing.BackgroundApp.Notifications.DataLayer;
using Velnonor.Licensing.BackgroundApp.Notifications.DataLayer.Extensions;
using Velnonor.Licensing.Persistence;
using Xunit;

namespace Velnonor.Tests.Persistence
{
    public class NotificationStoreTests
    {
        [Fact]
        public void Notification_store_keeps_its_own_database_beside_the_licensing_one()
        {
            // Registered as the License Manager registers them (App.ConfigureServices).
            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "app.data");
            var services = new ServiceCollection();
            services.AddAppContext($"Data Source={file};");
            services.AddLicensingContext();

            using var provider = services.BuildServiceProvider();
            using var context = provider.GetRequiredService<BackgroundAppContext>();

            Assert.Equal($"Data Source={file};", context.Database.GetConnectionString());
        }
    }
}
