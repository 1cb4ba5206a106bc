// Stand-in for the maker's VELNONOR.Rx.Extensions library (not served): the extension that
// 007, 019 and 021 call to keep a subscription until its owner disposes its CompositeDisposable.
using System;
using System.Reactive.Disposables;

namespace VELNONOR.Rx.Extensions
{
    public static class DisposableExtensions
    {
        /// <summary>
        /// Adds the disposable to the composite, which disposes it together with the others.
        /// </summary>
        public static T AddToDisposables<T>(this T disposable, CompositeDisposable disposables) where T : IDisposable
        {
            disposables.Add(disposable);
            return disposable;
        }
    }
}
