/*
 * Wraps the update strategy to use, given at construction and changeable later.
 */
namespace Velnonor.Licensing.Core.Model
{
    public class UpdateOptions
    {
        public UpdateOptions(UpdateStrategy updateStrategy)
        {
            UpdateStrategy = updateStrategy;
        }

        public UpdateStrategy UpdateStrategy { get; set; }
    }
}
