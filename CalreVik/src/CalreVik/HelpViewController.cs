/*
 * Help screen with three image outlets; after the view loads, each one is cast to InstructionsView
 * and given its own key string through ActionPerformed.
 */
using System;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace CalreVik
{
    [Register("HelpViewController")]
    public class HelpViewController : UIViewController
    {
        private UIImageView _firstImg;
        private UIImageView _secondImg;
        private UIImageView _thirdImg;

        public HelpViewController(IntPtr handle) : base(handle)
        {
        }

        public HelpViewController() : base()
        {
        }

        //All the work is done here

        public override void DidReceiveMemoryWarning()
        {
            base.DidReceiveMemoryWarning();

            // Releases the view if it doesn't have a superview.
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The cast uses as, so an outlet that is not an InstructionsView gives null and the
            // next call throws NullReferenceException.
            InstructionsView firstImg = _firstImg as InstructionsView;
            firstImg.ActionPerformed("T9TASK");
            InstructionsView secondImg = _secondImg as InstructionsView;
            secondImg.ActionPerformed("firstlyldo");
            InstructionsView thirdImg = _thirdImg as InstructionsView;
            thirdImg.ActionPerformed("Firstlly ");
        }

        public override void ViewDidUnload()
        {
            base.ViewDidUnload();
        }

        [Outlet]
        private UIImageView firtstImg
        {
            set { _firstImg = value; }
        }

        [Outlet]
        private UIImageView secondImg
        {
            set { _secondImg = value; }
        }

        [Outlet]
        private UIImageView thirdImg
        {
            set { _thirdImg = value; }
        }
    }
}
