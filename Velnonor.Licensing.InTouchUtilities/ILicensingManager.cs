namespace Velnonor.Licensing.InTouchUtilities
{
    /// <summary>
    /// The License Manager app (the tray app the Licensing Service calls back).
    /// </summary>
    public interface ILicensingManager
    {
        /// <summary>
        /// Whether the License Manager app runs on this machine.
        /// </summary>
        bool IsRunning();
    }
}
