namespace BrameVio.SPOT.Native
{
    using System;

    /// <summary>
    /// Base for objects that release a resource once: Dispose(bool) runs on the first Dispose()
    /// only.
    /// </summary>
    public abstract class DisposableObject : IDisposable
    {
        private Boolean _IsDisposed;

        public Boolean IsDisposed
        {
            get
            {
                return this._IsDisposed;
            }
        }

        public void Dispose()
        {
            if (this._IsDisposed)
                return;

            this.Dispose(true);
            this._IsDisposed = true;
        }

        protected virtual void Dispose(Boolean Disposing)
        {
        }
    }
}
