/*
 * Presents a modal text-editing panel over a host view and reports how it was closed. ShowInView
 * fills the host with a black background button that cancels on tap, puts an EditPanelMultiButton
 * with a text view on top of it, adds itself to the host and runs a grow-in animation. The
 * multi-button calls clicked, or a background tap calls cancel; either one stores a result and
 * starts a two-step shrink-out animation. Once the views are removed, Tapped is raised with the
 * stored btn_id, and handlers can read the submitted text from new_text.
 */
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.CoreGraphics;
using System;
using System.Drawing;
using MonoTouch.CoreAnimation;

namespace MonoTouch.Dialog
{
    public class EditPanel : UIView
    {
        UIButton panelBackground;
        EditPanelMultiButton panelButton;
        /// <summary>
        /// Vertical distance the panel travels during the show and hide animations; ShowInView
        /// stores it for the later steps.
        /// </summary>
        float animationOffset;

        private string txt;
        /// <summary>
        /// Results read by Tapped handlers. btn_id is 0 after a background tap, -1 after Return in
        /// the text view, and otherwise the id passed by the tapped button. new_text holds the text
        /// passed to clicked, and cancel leaves it unchanged.
        /// </summary>
        public string new_text;
        public int btn_id;

        public EditPanel (string txt, string [] text, string [] imgs)
        {
            AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight;
            this.txt = txt;
        }

        /// <summary>
        /// Raised when the user taps on a button.
        /// </summary>
        public event EventHandler<EditPanelEventArgs> Tapped;

        public static bool IdiomIsPhone { get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; } }

        /// <summary>
        /// Multiplies the existing transform rather than replacing it, so scales compound: 0.5 then
        /// 2 brings the view back to identity, and 1.1 then 0.1 leaves it at 0.11.
        /// </summary>
        void ReScale (UIView vw, float x, float y)
        {
            CGAffineTransform transform = vw.Transform;
            transform.Scale (x, y);
            vw.Transform = transform;
        }

        /// <summary>
        /// Show and hide pair +offset with -offset here, so the panel comes to rest where it was
        /// laid out.
        /// </summary>
        void RepositionY (UIView vw, float yDelta)
        {
            RectangleF newFrame = vw.Frame;
            newFrame.Y += yDelta;
            vw.Frame = newFrame;
        }

        /// <summary>
        /// Show the panel within the specified view, offsetting its vertical position and giving it a translucent black background
        /// over the whole parent view.
        /// </summary>
        public void ShowInView (UIView vw, float offset)
        {
            Frame = vw.Frame;
            // W leaves a 20-point margin on each side. For a 320-wide host W = 280 and buth = 210,
            // so the panel frame below is (20, 40, 280, 210).
            int W = (int) (Frame.Width-40);

            animationOffset = offset;

            panelBackground = new UIButton (UIButtonType.Custom);
            panelBackground.Frame = Frame;
            panelBackground.AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight;
            panelBackground.BackgroundColor = UIColor.Black;
            // A touch on the dimmed area rather than on the panel dismisses with btn_id 0.
            panelBackground.TouchUpInside += (sender, e)=> {
                cancel ();
            };

            AddSubview (panelBackground);

            int yref = 40;
            int buth = W - 70;
            RectangleF fr = new RectangleF (20f, yref, W, buth);

            panelButton = new EditPanelMultiButton (fr, txt);
            panelButton.NormalColor = UIColor.FromRGB (200, 200, 200);
            panelButton.HighlightedColor = UIColor.Gray;
            panelButton.DisabledColor = UIColor.Black;
            // Added after the background so it sits above it and receives its own touches.
            AddSubview (panelButton);

            vw.AddSubview (this);

            panel_showanimate_step1 ();
        }

        void panel_showanimate_step1 ()
        {
            // Start state is half scale, an invisible backdrop and the panel pushed down by the
            // offset; the 0.15 s animation doubles the scale back to 1, dims to 0.6 and moves the
            // panel back up.
            ReScale (panelButton, 0.5f, 0.5f);
            panelBackground.Alpha = 0;
            RepositionY (panelButton, animationOffset);

            UIView.Animate (0.15, ()=> {
                // step 1:
                ReScale (panelButton, 2f, 2f);
                panelBackground.Alpha = 0.6f;
                RepositionY (panelButton, -animationOffset);
            }, ()=> {
            });
        }

		/// <summary>
		/// Called by EditPanelMultiButton with a button id, or -1 for Return, plus the current
		/// text. Both are stored before hiding because report_tap reads them only after the
		/// animation.
		/// </summary>
		public void clicked(int id, string txt)
		{
			btn_id=id;
            new_text = txt;
            panel_hideanimate_step1();
		}

        void cancel(){
            btn_id = 0;
            panel_hideanimate_step1();
        }

        void panel_hideanimate_step1 ()
        {
            // Swells the panel by 10% in 0.05 s, then waits another 0.05 s before step 2.
            UIView.Animate (0.05, ()=> {
                ReScale (panelButton, 1.1f, 1.1f);
            }, ()=> {
                NSTimer.CreateScheduledTimer (0.05, ()=> {
                    panel_hideanimate_step2 ();
                });
            });
        }

        void panel_hideanimate_step2 ()
        {
            // Over 0.15 s the backdrop fades to 0.1, the panel shrinks to 0.11 of its size and
            // slides down by the offset. The views are then removed and Tapped fires 0.05 s later,
            // about 0.3 s after the tap.
            UIView.Animate (0.15, ()=> {
                panelBackground.Alpha = 0.1f;
                ReScale (panelButton, 0.1f, 0.1f);
                RepositionY (panelButton, animationOffset);
            }, ()=> {
                panelBackground.RemoveFromSuperview ();
                panelButton.RemoveFromSuperview ();
                RemoveFromSuperview ();
                NSTimer.CreateScheduledTimer (0.05, ()=> {
                    report_tap ();
                });
            });
        }

        void report_tap ()
        {
            // With no subscribers the result is dropped.
            if (Tapped == null) {
                return;
                }

            Tapped (this, new EditPanelEventArgs (btn_id));
        }
    }

    public class EditPanelEventArgs : EventArgs
    {
        readonly int _btn_id;

        public EditPanelEventArgs (int btn_id)
        {
            _btn_id = btn_id;
        }

        public int ButtonId { get { return _btn_id; } }
    }
}
