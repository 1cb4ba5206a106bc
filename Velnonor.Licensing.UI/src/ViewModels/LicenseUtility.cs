/*
 * Enumerations for message kinds, dialog buttons and user answers.
 */
namespace Velnonor.Licensing.UI.ViewModels;

public enum MessageType
{
    Information,
    Error,
    Question,
    Warning
}

public enum DialogMode
{
    /// <summary>
    /// Numbering from 1 leaves the default value 0 matching no member.
    /// </summary>
    Ok = 1,
    YesNo = 2
}

public enum MessageResult
{
    Exit,
    Ok,
    OkDontAskAgain,
    ManageLicenses
}
