/*
 * States ModelHelper assigns are NotStarted, Started or Expired; None is the default.
 */
namespace Velnonor.Licensing.Sentinel.Model
{
    public enum LicenseState
    {
        None,
        NotStarted,
        Started,
        Expired
    }
}
