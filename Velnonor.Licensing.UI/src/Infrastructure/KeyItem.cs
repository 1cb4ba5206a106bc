/*
 * Plain data holder for one key: host name, id and products, all as strings.
 */
namespace Velnonor.Licensing.UI.Infrastructure
{
    public class KeyItem
    {
        public string HostName { get; set; }
        public string KeyId { get; set; }
        public string Products { get; set; }
    }
    }
