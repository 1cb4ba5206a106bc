namespace Velnonor.Licensing.Persistence.Repositories
{
    public interface IRepositoryFactory
    {
        ISettingsRepository CreateSettingsRepository();

        ISavedLoginRepository CreateSavedLoginRepository();

        /// <summary>
        /// The License Manager's notification store (its INotificationManager).
        /// </summary>
        INotificationRepository CreateNotificationRepository();
    }
}
