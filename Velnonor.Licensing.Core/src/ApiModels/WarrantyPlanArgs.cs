/*
 * Arguments for a warranty plan query: an application name and HaspIds.
 */
namespace Velnonor.Licensing.Core.ApiModels
{
    public class WarrantyPlanArgs
    {
        public string ApplicationName { get; set; }

        public string[] HaspIds { get; set; }
    }
}
