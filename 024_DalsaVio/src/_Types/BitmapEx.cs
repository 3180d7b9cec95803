/*
 * Disposable wrapper that owns one Bitmap. Disposing the wrapper disposes the bitmap, and the
 * private parameterless constructor makes callers supply one.
 */
using System;
using System.Drawing;

namespace DalsaVio._Types
{
    public sealed class BitmapEx : IDisposable
    {
        private Bitmap _Bitmap;
        public Bitmap Bitmap
        {
            get { return _Bitmap; }
        }
        private BitmapEx() { }
        public BitmapEx(Bitmap value)
        {
            this._Bitmap = value;
        }
        #region IDisposable 成员

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // A null bitmap makes Dispose do nothing.
            if (disposing && this._Bitmap != null)
            {
                this._Bitmap.Dispose();
            }
        }
        #endregion
    }
}
