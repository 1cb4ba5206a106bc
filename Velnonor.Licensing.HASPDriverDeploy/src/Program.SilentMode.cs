using System;

namespace VELNONOR.Licensing.HASPDriverDeploy
{
    internal partial class Program
    {
        private const int SW_HIDE = 0;

        /// <summary>
        /// Hides the console window so that the deploy runs without showing one. Where kernel32 and
        /// user32 are absent (Mono on Linux) the console stays and the run goes on.
        /// </summary>
        private static void RunOnSilentMode()
        {
            try
            {
                IntPtr handle = GetConsoleWindow();
                if (handle != IntPtr.Zero)
                {
                    ShowWindow(handle, SW_HIDE);
                }
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                _logger.WriteWarning(_sessionId, $"Unable to hide the console window: {ex.GetType().Name}");
            }
        }
    }
}
