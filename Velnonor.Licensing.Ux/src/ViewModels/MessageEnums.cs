namespace Velnonor.Licensing.Ux.ViewModels
{
    public enum MessageType
    {
        Information,
        Error,
        Question,
        Warning
    }

    public enum DialogMode
    {
        Ok,
        YesNo
    }

    /// <summary>
    /// The facade compares the int value of a dialog result with 2 and 3, so the order matters.
    /// </summary>
    public enum MessageResult
    {
        Exit = 0,
        Ok = 1,
        OkDontAskAgain = 2,
        ManageLicenses = 3
    }

    public enum OkCancelDialogResult
    {
        Ok,
        Cancel,
        ManageLicenses
    }
}
