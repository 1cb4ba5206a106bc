/*
 * Specializes GenericBooleanConverter for bool, passing true, then false.
 */
namespace Velnonor.Licensing.UI.Infrastructure.Converters
{
    public sealed class BooleanConverter : GenericBooleanConverter<bool>
    {
        public BooleanConverter() : base(true, false) { }
    }
}
