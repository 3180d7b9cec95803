/*
 * Wraps a show callback and a hide callback so code can show a loading animation with a message
 * and hide it again. Dispose calls the hide callback, so a handler used in a using block hides the
 * animation when the block ends. A null callback is skipped rather than called. Clone makes a new
 * handler that shares the same two delegates.
 */
using System;

namespace DalsaVio.VelraBex
{
    public sealed class LoadingAnimationHandler : IDisposable, ICloneable
    {
        private Action<string> _showLoadingAnimation;
        private Action _hideLoadingAnimation;
        public LoadingAnimationHandler(Action<string> showLoadingAnimation, Action hideLoadingAnimation)
        {
            _showLoadingAnimation = showLoadingAnimation;
            _hideLoadingAnimation = hideLoadingAnimation;
        }
        public void Show(string message)
        {
            if (_showLoadingAnimation != null)
            {
                _showLoadingAnimation(message);
            }
        }
        public void Hide()
        {
            if (_hideLoadingAnimation != null)
            {
                _hideLoadingAnimation();
            }
        }
        #region IDisposable Members
        public void Dispose()
        {
            Hide();
        }
        #endregion IDisposable Members
        #region ICloneable Members
        public Object Clone()
        {
            return new LoadingAnimationHandler(_showLoadingAnimation, _hideLoadingAnimation);
        }
        #endregion ICloneable Members
    }
}
