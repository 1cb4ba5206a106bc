// Stand-in for the Sentinel LDK runtime's feature handle (Aladdin.HASP, not served).
namespace Aladdin.HASP
{
    public struct HaspFeature
    {
        private HaspFeature(int featureId)
        {
            FeatureId = featureId;
        }

        public int FeatureId { get; }

        public static HaspFeature FromFeature(int featureId)
        {
            return new HaspFeature(featureId);
        }
    }
}
