/*
 * A feature id range MinId..MaxId with a current Id that starts at MinId and is moved by
 * SetCurrentId.
 */
namespace Velnonor.Licensing.Models
{
    public class LicenseFeature
    {
        public LicenseFeature(int id)
        {
            Id = id;
            MinId = id;
            MaxId = id;
        }

        public LicenseFeature(int minId, int maxId)
        {
            Id = minId;
            MinId = minId;
            MaxId = maxId;
        }

        public void SetCurrentId(int currentId)
        {
            // Takes any value; nothing ties it to MinId..MaxId.
            Id = currentId;
        }

        public int MinId { get; }
        public int Id { get; private set; }
        public int MaxId { get; }
    }
}
