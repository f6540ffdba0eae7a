using System;
using System.Reactive.Disposables;

namespace Lanvalor.TL1_Win.Common
{
    /// <summary>
    /// Keeps what AttachTo hands it and disposes it, after DisposeManaged, on Dispose.
    /// </summary>
    public class DisposableBase : IDisposable
    {
        private readonly CompositeDisposable _attached = new CompositeDisposable();

        internal void Attach(IDisposable disposable)
        {
            _attached.Add(disposable);
        }

        public void Dispose()
        {
            if (_attached.IsDisposed)
            {
                return;
            }
            DisposeManaged();
            _attached.Dispose();
        }

        /// <summary>
        /// 派生クラスのマネージリソースを解放する
        /// </summary>
        protected virtual void DisposeManaged()
        {
        }
    }

    public static class DisposableBaseExtensions
    {
        /// <summary>
        /// disposable を owner の Dispose で解放されるようにし、そのまま返す
        /// </summary>
        public static T AttachTo<T>(this T disposable, DisposableBase owner) where T : IDisposable
        {
            owner.Attach(disposable);
            return disposable;
        }
    }
}
