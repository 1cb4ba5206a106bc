namespace Velnonor.Licensing.UI.Converters;

/// <summary>
/// The <see cref="GenericBooleanConverter"/> with true mapping to true and false mapping to false
/// </summary>
public sealed class BooleanConverter : GenericBooleanConverter<bool>
{
    /// <summary>
    /// Identity mapping, for bool targets that still need the shared converter.
    /// </summary>
    public BooleanConverter()
        : base(true, false)
    {
    }
}
