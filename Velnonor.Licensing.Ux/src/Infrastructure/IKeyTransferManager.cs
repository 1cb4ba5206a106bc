/*
 * Contract for showing a key transfer manager over a native parent window.
 */
using System;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public interface IKeyTransferManager
    {
        void ShowKeyTransferManager(IntPtr parentHandle);
    }
}
