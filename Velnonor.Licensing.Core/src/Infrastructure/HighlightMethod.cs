/*
 * Lists the highlight options, None and Border; None is the default value zero.
 */
namespace Velnonor.Licensing.Core.Infrastructure
{
  public enum HighlightMethod
  {
    None,
    Border
  }
}
