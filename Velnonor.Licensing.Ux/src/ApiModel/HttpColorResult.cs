namespace Velnonor.Licensing.Ux.ApiModel
{
    /// <summary>
    /// ResultStatus of a licence server answer: Yellow carries updates to apply, Red is a failed
    /// request (0 is a plain success).
    /// </summary>
    public enum HttpColorResult
    {
        Yellow = 1,
        Red = 2
    }
}
