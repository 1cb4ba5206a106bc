/*
 * Plain data holder for one key row: host, key id and products.
 */
namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class KeyItem
    {
        public string HostName { get; set; }

        public string KeyId { get; set; }

        public string Products { get; set; }
    }
}
