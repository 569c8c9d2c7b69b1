/*
 * A UIAlertView subclass that holds an activity indicator view and two rectangles. Show takes a
 * title and an optional transactions flag, defaulting to false, and Hide takes nothing.
 */
namespace CalreVik
{
    using System.Drawing;
    using MonoTouch.UIKit;

    public class LoadingView : UIAlertView
    {
        private UIActivityIndicatorView _activityView;
        private RectangleF myRect;
        private RectangleF transRect;
        public LoadingView()
        {
        }

        public LoadingView(string title)
        {
            Title = title;
        }

        /*
         * Show view after changing view.
         * If you want show loading in sync operation you need to use
         * InvokeOnMainThread method
         */
        public void Show(string title, bool transactions = false)
        {
            Title = title;
            if (_activityView == null)
            {
                _activityView = new UIActivityIndicatorView(UIActivityIndicatorViewStyle.WhiteLarge);
                AddSubview(_activityView);
            }
            _activityView.StartAnimating();
            Show();
        }

        // Shows the overlay with its title while the work runs.
        public void SetStopWatch()
        {
            Show(Title);
        }

        /*
         * Hide view after view load
         */
        public void Hide()
        {
            if (_activityView != null)
                _activityView.StopAnimating();
            DismissWithClickedButtonIndex(0, true);
        }
    }
}
