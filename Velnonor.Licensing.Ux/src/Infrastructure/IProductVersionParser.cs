/*
 * Contract for finding a version in text and parsing product versions.
 */
namespace Velnonor.Licensing.Ux.Infrastructure
{
    public interface IProductVersionParser
    {
        string FindVersion(string text);

        string ParseVersion(string appName, string productName);
    }
}
