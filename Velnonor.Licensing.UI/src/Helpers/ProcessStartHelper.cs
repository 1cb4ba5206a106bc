using System;
using System.Diagnostics;
using Velnonor.Licensing.Logging;

namespace Velnonor.Licensing.UI.Helpers;

/// <summary>
/// Opens links in the user's default handler. Failures are logged and never thrown to the caller.
/// </summary>
internal static class ProcessStartHelper
{
    public static void OpenURL(string url)
    {
        try
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = new Uri(url).ToString(),
                UseShellExecute = true, //allow default browser opening even if it is run as admin
                Verb = "open" //helps the browser opening stuff
            };

            Process.Start(processStartInfo);
        }
        catch (UriFormatException)
        {
            Log.For(typeof(ProcessStartHelper)).Error("Wrong URL format: {url}", url);
        }
        catch (Exception e)
        {
            Log.For(typeof(ProcessStartHelper)).Here(e).Error(e, "Unable to open URL: {url}", url);
        }
    }
}
