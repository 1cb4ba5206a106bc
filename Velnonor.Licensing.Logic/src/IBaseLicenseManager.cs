/*
 * Contract for getting a key's C2V content from its key id.
 */
using Velnonor.Licensing.Core.Infrastructure;
using Velnonor.Licensing.I18n;
namespace Velnonor.Licensing.Logic
{
    public interface IBaseLicenseManager
    {
        string GetC2VByKeyId(string key);
    }
}
