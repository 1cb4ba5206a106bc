namespace Velnonor.Licensing.Core.Notifications
{
    /// <summary>
    /// Marker for the type-specific data a notification carries in Details.
    /// </summary>
    public interface INotificationDetails
    {
    }
}
