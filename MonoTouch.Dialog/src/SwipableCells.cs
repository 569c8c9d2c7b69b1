/*
 * SwipableCell2 adds horizontal swipes to a table cell: a pan recognizer slides the content
 * subviews sideways while a coloured overlay with an icon follows the finger. On release the cell
 * either snaps back or completes the swipe and reports it to the table's consumer through
 * IDidSwipe2. A tap recognizer toggles an in-place edit mode that all cells share through one
 * static field. The static SwipeActions flag must be true before a cell is constructed, or no
 * recognizers are attached to it. RefreshTableHeaderView2 is a pull-to-refresh header whose white
 * panel scales with pull distance and stays still while a cell is being edited in place.
 */
using System;
using System.Drawing;
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using MonoTouch.CoreGraphics;

namespace MonoTouch.Dialog
{
	public class SwipableCell2 : DragCell
	{
		/// <summary>
		/// Duration in seconds of the snap-back animation in swipe_ended; completed swipes animate
		/// in 0.1 seconds instead.
		/// </summary>
		const double swipeDelay = 0.2;
		/// <summary>
		/// When true, taps toggle in-place editing instead of calling did_tap.
		/// </summary>
		public bool InplaceEdit = false;
		/// <summary>
		/// When true, rows above this one move with it, and the overlay covers the band from the
		/// first visible row down to this row.
		/// </summary>
		public bool SwipeAll = false;
		bool swipe_initialised = false;
		bool overlay_collapsed = false;

		/// <summary>
		/// Coloured strip revealed behind the sliding content; Draw fills it with back_color and
		/// can draw an image on top.
		/// </summary>
		class BackView : UIView
		{
			public UIColor back_color = UIColor.White;
			SwipableCell2 container;
			/// <summary>
			/// Static, so it is built once by the first BackView constructed and shared by every
			/// instance.
			/// </summary>
			static CGGradient gradient;
			UIImage image;
			public float img_alpha;
			int image_type;
			
			public BackView(RectangleF frame, SwipableCell2 cell) : base (frame)
			{
				container = cell;
				BackgroundColor = UIColor.White;
				if (gradient == null) {
					using (var colorspace = CGColorSpace.CreateDeviceRGB ()) {
						// Three RGBA stops of four floats each, with alpha rising from 0.1 to 1.
						float[] colors = { 
							0.09019608f, 0.39607844f, 0.9019608f, 0.1f, /* Start color */
							0.11372549f, 0.49019608f, 0.91764706f, 0.5f,
							0.13725491f, 0.58431375f, 0.93333334f, 1f    /* End color */
						};

						gradient = new CGGradient (colorspace, colors);
					}
				}
				AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight;
			}

			/// <summary>
			/// Reloads the image only when the type changes: 1 selects the tick and any other value
			/// the heart. Because image_type starts at 0, a first call with 0 loads nothing and
			/// image stays null.
			/// </summary>
			public void set_image (int type)
			{
				if (type != image_type) {
					image_type = type;
					if (type == 1)
						image = UIImage.FromFile ("Images/tick.png");
					else
						image = UIImage.FromFile ("Images/heart.png");
				}
			}
			
			/// <summary>
			/// Black is filled first and back_color over it, so a translucent back_color (the green
			/// set in swipe_review_state) blends over black.
			/// </summary>
			public override void Draw (RectangleF rect)
			{
				var context = UIGraphics.GetCurrentContext ();
				var cell = Superview.Superview as SwipableCell2;
				var bounds = this.Bounds;
				UIColor.Black.SetColor ();
				context.FillRect (bounds);
				back_color.SetColor ();
				context.FillRect (bounds);
				
				if (image != null) {
					image.Draw (new RectangleF (22, 5, 44, 44), CGBlendMode.Normal, img_alpha);
				}
			}
		}

		// only 1 overlay.
		BackView overlayView;
		/// <summary>
		/// overlay_want is the icon name picked by swipe_review_state, and overlay_have is the icon
		/// currently loaded; overlay_create loads an icon only when the two differ.
		/// </summary>
		string overlay_want, overlay_have;
		UIImageView overlayIcon;
		/// <summary>
		/// Latched once the drag passes the red threshold. It lowers that threshold from 85% to 70%
		/// of the width, so the red state holds while the finger eases back slightly.
		/// </summary>
		bool triggered;
		NSTimer triggerTimer;

		/// <summary>
		/// Recognizers are attached only if SwipeActions is already true here. Turning it on later
		/// does not add them to existing cells.
		/// </summary>
		public SwipableCell2 (UITableViewCellStyle style, NSString reuseIdentifier) : base (style, reuseIdentifier)
		{
			if (SwipeActions) {
				setup_cell_pan (this);
				setup_cell_tap (this);
			}
		}

		public static bool SwipeActions = false;

		private bool swipe_enabled ()
		{
			if (!swipe_initialised) {
				swipe_initialised = true;
			}
			return SwipeActions;
		}

		/// <summary>
		/// Static, so the scroll lock is shared by all cells.
		/// </summary>
		static bool swipeDisableScroll = false;

		/// <summary>
		/// Returns null unless the direct superview is a DragTableView whose consumer is a
		/// UIViewController.
		/// </summary>
		public UIViewController Consumer ()
		{
			var dt = Superview as DragTableView;
			if (dt == null) return null;
			return dt.consumer as UIViewController;
		}


		public NSIndexPath CellIP ()
		{
			var tv = Superview as UITableView;
			if (tv == null) return null;
			return tv.IndexPathForCell (this);
		}
		
		public void setup_cell_pan (UIView vw)
		{
			var gesture = new UIPanGestureRecognizer ();
			// Declines mostly vertical movement so table scrolling wins. Within 30 points of
			// either edge it also needs horizontal speed of at least 100: at x=10, a velocity of
			// 80 is declined and 150 begins.
			gesture.ShouldBegin += (UIGestureRecognizer c) => {
				Console.WriteLine ("SHOULD BEGIN 4A ["+gesture.VelocityInView (this).X+"]");
				var vp = gesture.VelocityInView (this);
				if (Math.Abs (vp.Y) > Math.Abs (gesture.VelocityInView (this).X))
					return false;
				if (!swipe_enabled()) return false;
				var pt = gesture.LocationInView (this);
				if ((pt.X < 30) || (pt.X > Bounds.Width - 30)) {
					if (Math.Abs (gesture.VelocityInView (this).X) < 100) return false;
				}
				Console.WriteLine ("SHOULD BEGIN 4 ");
				return true;
			};
			
			gesture.AddTarget (() => {
				HandlePan (gesture, vw);
				Console.WriteLine ("GESTURE Pan4");
			});
			Console.WriteLine ("PAN4 Created");
			vw.AddGestureRecognizer (gesture);
			panGesture = gesture;
		}
		
		/// <summary>
		/// On Began it records the start point and takes the direction from the sign of the
		/// velocity. On Changed it recolours, moves the content and places the overlay. On Ended or
		/// Cancelled it snaps back or completes.
		/// </summary>
		protected void HandlePan (UIPanGestureRecognizer gesture, UIView vw)
		{
			var translation = gesture.TranslationInView (this);
			Console.WriteLine ("Gesture Pan4 state={0} Point = {1}", gesture.State, translation);

			if (gesture.State == UIGestureRecognizerState.Began) {
				touchStart = gesture.LocationInView (this);
				panOriginX = Superview.Frame.X;
				if (gesture.VelocityInView (this).X > 0)
					panDirection = SwipePanDirection.Right;
				else
					panDirection = SwipePanDirection.Left;
			} else if (gesture.State == UIGestureRecognizerState.Changed) {
				var pt = gesture.LocationInView (this);
				var moved = SwipePosn (pt, touchStart);
				Console.WriteLine ("MOVED={0}", moved);
				swipe_review_state (moved);
				MoveCellViews (moved);
				overlay_reposition (moved);
			} else if (gesture.State == UIGestureRecognizerState.Cancelled || gesture.State == UIGestureRecognizerState.Ended) {
				var pt = gesture.LocationInView (this);
				var moved = SwipePosn (pt, touchStart);
				var amt = Math.Abs (moved);
				// Needs 40% of the width: on a 320-point cell, a lift at 127 snaps back to 0, and
				// a lift at 130 completes to +320 or -320 depending on the sign.
				if (amt < (this.Bounds.Width * 0.4))
					swipe_ended (0);
				else
					swipe_ended (this.Bounds.Width * ((moved < 0) ? -1 : 1));
			}
		}

		public enum SwipePanDirection {
			Left,
			Right
		}

		SwipePanDirection panDirection;
		float panOriginX;
		PointF panVelocity;
		PointF touchStart;
		public bool swiping = false;
		UIPanGestureRecognizer panGesture;

		/// <summary>
		/// Clamps the offset to the direction chosen at Began, so a left pan never yields a
		/// positive offset.
		/// </summary>
		float SwipePosn (PointF pt, PointF start)
		{
			var moved = (pt.X - start.X);
			// at the point of finger lift, the pan gets sent a valid touch which will turn on the other pan
			// and show the other type of swipe.  Default to blocking that.
			if (panDirection == SwipePanDirection.Left && moved > 0) moved = 0;
			if (panDirection == SwipePanDirection.Right && moved < 0) moved = 0;
			return moved;
		}

		private void setup_cell_tap (UIView vw)
		{
			var gesture = new UITapGestureRecognizer ();
			gesture.AddTarget (() => {
				HandleTap (gesture);
			});
			vw.AddGestureRecognizer (gesture);
			gesture.Enabled = true;
			tapGesture = gesture;
		}
		
		/// <summary>
		/// A tap on any cell while some cell is editing ends that edit, because inplace_edit_end
		/// acts on the stored cell, not on this one.
		/// </summary>
		protected void HandleTap (UITapGestureRecognizer gesture)
		{
			if (InplaceEdit) {
				if (!inplace_editing ())
					inplace_edit_start ();
				else
					inplace_edit_end ();
			} else {
				did_tap ();
			}
		}

		/// <summary>
		/// Stores the inverse in the shared flag, then applies the result of the virtual
		/// scroll_allowed so subclasses can still forbid scrolling.
		/// </summary>
		void updateTableScrolling (bool canScroll)
		{
			swipeDisableScroll = !canScroll;
			scroll_apply (scroll_allowed ());
		}

		public virtual bool scroll_allowed ()
		{
			if (swipeDisableScroll) return false;
			return true;
		}

		/// <summary>
		/// Requires the cell's direct superview to be a UITableView; the selected row is deselected
		/// without animation before ScrollEnabled is set.
		/// </summary>
		public void scroll_apply (bool canScroll)
		{
			if (canScroll) {
				 Console.WriteLine ("a");
			}
			var tv = Superview as UITableView;
			tv.DeselectRow (tv.IndexPathForSelectedRow, false);
			tv.ScrollEnabled = canScroll;
		}


		// absolute posn is -ve, or 0 or +ve for cell x translation
		void swipe_ended (float posn)
		{
			// A nonzero posn completes the swipe: content animates to full width, then the overlay
			// collapses into the cell and type 3 (left) or 1 (right) is reported. Zero springs
			// back over swipeDelay.
			bool needs_action = posn != 0;
			UIView.SetAnimationCurve (UIViewAnimationCurve.EaseIn);
			UIView.Animate (needs_action ? 0.1 : swipeDelay, () => {
				MoveCellViews (posn);
				overlay_reposition (posn);
			}, () => {
				swiping = false;
				if (!needs_action) return;
				overlay_collapse ();
				DidSwipe (posn < 0 ? 3 : 1);
			});
			// Scrolling is re-enabled at once, not when the animation finishes.
			updateTableScrolling (true);
		}

		/// <summary>
		/// Offsets are absolute, so 0 restores the resting position, and moving the same row more
		/// than once via SwipeAll gives the same result.
		/// </summary>
		public void MoveCellViews (float offset)
		{
			if (SwipeAll) {
				// Move all preceding cells too
				var tv = Superview as UITableView;
				var ip = tv.IndexPathForCell (this);
				foreach (var cell in tv.VisibleCells) {
					var sc = cell as SwipableCell2;
					if (sc == null || sc == this) continue;
					var scip = tv.IndexPathForCell (sc);
					// Rows below this one stay put.
					if (scip.Row > ip.Row) continue;
					sc.MoveCellViews (offset);
				}
			}
				
			foreach (var view in ContentView.Subviews) {
				Move (view, offset);
			}
		}
		
		static void Move (UIView view, float xoffset)
		{
			var frame = view.Frame;
			// Sets X outright, so at offset 0 every subview sits at X 0 whatever X it had before.
			frame.X = xoffset;
			view.Frame = frame;
		}

		/// <summary>
		/// Lazily builds the single overlay and its icon view and adds them to the table, not the
		/// cell, so frames are in table coordinates.
		/// </summary>
		void overlay_create (float offset)
		{
			var tv = Superview as UITableView;
			
			if (overlayView == null) {
				overlayView = new BackView (RectangleF.Empty, this);
				overlayView.back_color = UIColor.Green;
				overlayView.ClipsToBounds = true;
				overlayIcon = new UIImageView (new RectangleF (0, 0, 32, 32));
				overlayView.AddSubview (overlayIcon);
				tv.AddSubview (overlayView);
			}
			
			var ip = NSIndexPath.FromRowSection (0, 0);
			var firstCell = tv.CellAt (ip);
			float yoffset = 0;
			if (firstCell != null) {
				yoffset = firstCell.Frame.Y;
			}
			if (overlay_want != overlay_have && overlay_want != null) {
				overlayIcon.Image = UIImage.FromBundle (overlay_want);
				overlayIcon.Hidden = false;
				overlay_have = overlay_want;
			}
		}
		
		/// <summary>
		/// Keeps the overlay one cell-width beside the content so its edge meets the content's
		/// edge. Right swipe, width 320: offset 20 puts the overlay at -300 with the icon at 300,
		/// so it shows at x 0. The icon stays at 0 until the drag reaches 50, then trails the
		/// content edge by 50 (offset 60 shows it at 10). A left swipe pins it at width minus 40
		/// the same way.
		/// </summary>
		void overlay_reposition (float offset)
		{
			const int offsetIcon = 50;
			float mod = Math.Abs (offset);
			float new_img_alpha = calc_offset (offset);
			
			float posY;
			float posH;
			
			if (SwipeAll) {
				// Move all preceding cells too
				var tv = Superview as UITableView;
				var firstCell = tv.VisibleCells [0];
				posY = 0;
				if (firstCell != null) {
					var firstCellFrame = firstCell.Frame;
					posY = firstCellFrame.Y;
				}
				// The band runs from the first visible row's top down to this row's bottom.
				posH = Frame.Y - posY + this.Frame.Height;
			} else {
				posY = Frame.Top;
				posH = Frame.Height;
			}
				
			// Positions are computed first, but nothing moves until swipe_review_state has created
			// the overlay.
			if (overlayView == null)
				return;
				
			// Offset 0 with the overlay still off to the left keeps it on the left while it
			// springs back.
			if (offset > 0 || (offset == 0 && overlayView.Frame.X < 0)) {
				overlayView.Frame = new RectangleF (-this.Bounds.Width + offset, posY, this.Bounds.Width, posH);
				var iconX = overlayView.Frame.Width - offsetIcon;
				if (mod < offsetIcon) {
					iconX += offsetIcon - mod;
				}
				overlayIcon.Frame = new RectangleF (iconX, overlayView.Frame.Height / 2 - 16, 32, 32);
			} else {
				overlayView.Frame = new RectangleF (this.Bounds.Width + offset, posY, this.Bounds.Width, posH);
				float iconX = 10;
				if (mod < offsetIcon) {
					iconX -= offsetIcon - mod;
				}
				overlayIcon.Frame = new RectangleF (iconX, overlayView.Frame.Height / 2 - 16, 32, 32);
			}
		}

		/// <summary>
		/// Clearing overlay_have forces the next swipe to reload its icon. Moving the overlay into
		/// ContentView at the origin leaves it covering the cell after the completed swipe.
		/// </summary>
		void overlay_collapse ()
		{
			overlayIcon.Hidden = true;
			overlay_have = "";
			ContentView.AddSubview (overlayView);
			overlayView.Frame = new RectangleF (0, 0, overlayView.Frame.Width, overlayView.Frame.Height);
			overlay_collapsed = true;
		}
		
		/// <summary>
		/// Drops both views, so the next overlay_create builds fresh ones.
		/// </summary>
		public void overlay_reset ()
		{
			if (overlayIcon != null) {
				overlayIcon.RemoveFromSuperview ();
				overlayIcon = null;
			}
			if (overlayView != null) {
				overlayView.RemoveFromSuperview ();
				overlayView = null;
			}
			overlay_have = "";
			overlay_collapsed = false;
		}
		
		/// <summary>
		/// Fades the overlay out over 0.2 seconds, then removes it.
		/// </summary>
		void overlay_fade ()
		{
			UIView.Animate (0.2, () => {
				if (overlayView != null)
					overlayView.Alpha = 0;
			}, () => {
				overlay_collapsed = true;
				overlay_reset ();
			});
		}

		public void no_action ()
		{
			MoveCellViews (0);
			overlay_fade ();
		}

		public virtual void did_tap ()
		{
		}

		float calc_offset (float offset)
		{
			return offset;
		}
		
		UITapGestureRecognizer tapGesture;
		
		
		/// <summary>
		/// inplaceEditing is static, so at most one cell is in edit mode at a time.
		/// </summary>
		public static bool inplace_editing ()
		{
			return inplaceEditing != null;
		}
		
		public static SwipableCell2 inplace_editing_cell ()
		{
			return inplaceEditing;
		}
		
		public void inplace_edit_start ()
		{
			inplaceEditing = this;
			edit_started ();
		}

		public void inplace_edit_end ()
		{
			inplaceEditing.edit_ended ();
			inplaceEditing = null;
		}

		public virtual void edit_started ()
		{
		}

		public virtual void edit_ended ()
		{
		}

		private static SwipableCell2 inplaceEditing;

		/// <summary>
		/// Negative offsets give orange with a clock. Past the threshold gives red with a cross: on
		/// a 320-point cell red first appears beyond 272, then holds until the offset drops to 224.
		/// Otherwise the colour is green with alpha xPos/50, fully opaque from 50 points.
		/// </summary>
		private void swipe_review_state (float xPos)
		{
			overlay_create (xPos);
			
			if (xPos < 0) {
				overlayView.back_color = UIColor.Orange;
				Console.WriteLine ("Expect ORANGE");
				overlay_want = "clock.png";
			} else if (xPos > (Frame.Width * (!triggered ? 0.85f : 0.7f))) {
				overlayView.back_color = UIColor.Red;
				Console.WriteLine ("Expect RED");
				triggered = true;
				overlay_want = "cross.png";
			} else {
				overlayView.back_color = UIColor.FromRGBA (0.0f, 0.8f, 0.0f, xPos / 50f);
				triggered = false;
				Console.WriteLine ("Expect GREEN");

				overlay_want = "tick.png";
			}
			overlayView.SetNeedsDisplay ();
		}

		/// <summary>
		/// Does nothing unless the consumer implements IDidSwipe2.
		/// </summary>
		private void DidSwipe (int type)
		{
			var dd = Consumer () as IDidSwipe2;
			if (dd == null) return;
			dd.DidSwipe (this.CellIP (), type);
		}

		public float cellOffsetInView (UIView inView)
		{
			var tv = Superview as UITableView;
			var rect = inView.ConvertRectFromView (this.Frame, this.Superview);
			// The cell's midpoint in inView coordinates, less the table's scroll offset and
			// inView's midpoint, plus a fixed 32 points.
			return rect.GetMidY () - tv.ContentOffset.Y - inView.Frame.GetMidY () + 22f + 10;
		}
	}

	public class RefreshTableHeaderView2 : RefreshTableHeaderView
	{
		UIView cellView;
		bool isTriggered;

		public RefreshTableHeaderView2 (RectangleF rect) : base (rect)
		{
		}

		public override void CreateViews ()
		{
			cellView = new UIView ();
			cellView.BackgroundColor = UIColor.White;
			AddSubview (cellView);
		}

		public override void LayoutSubviews ()
		{
			// The panel is 56 points tall and starts 56 above the bottom, so it sits flush with
			// the header's bottom edge.
			cellView.Frame = new RectangleF (0.0f, Bounds.Height - 44 - 12, Bounds.Width, 56f);
		}

		/// <summary>
		/// Pulling down gives negative posn, and the scale is |posn|/60 capped at 1: -30 gives 0.5
		/// and -90 gives 1. Ignored while a cell is editing in place or after a triggered end_drag.
		/// </summary>
		public override void ScrollLocation (float posn, bool over)
		{
			if (SwipableCell2.inplace_editing ()) return;
			if (isTriggered) return;
			if (posn > 0) return;
			var val = posn / 60f;
			var mod = Math.Abs (val);
			if (mod > 1) mod = 1;
			cellView.Layer.Transform = CoreAnimation.CATransform3D.MakeScale (mod, mod, mod);
			Console.WriteLine ("scroll ZOOM {0}", mod);
		}
		
		/// <summary>
		/// Draws nothing of its own; cellView is the visible content.
		/// </summary>
		public override void Draw (RectangleF rect)
		{
		}

		// triggered - show animation is final
		public override void end_drag (bool triggered, bool animated)
		{
			// Freezes ScrollLocation until an end_drag with false. The panel goes to full scale if
			// triggered and to zero otherwise, inside a 0.18-second ease-in animation when
			// animated.
			isTriggered = triggered;
			if (animated) {
				UIView.BeginAnimations (null);
				UIView.SetAnimationDuration (0.18f);
				UIView.SetAnimationCurve (UIViewAnimationCurve.EaseIn);
			}
			if (triggered) {
				Console.WriteLine ("end_drag ZOOM 1");
				cellView.Layer.Transform = CoreAnimation.CATransform3D.MakeScale (1, 1, 1);
			} else {
				Console.WriteLine ("end_drag ZOOM 0");

				cellView.Layer.Transform = CoreAnimation.CATransform3D.MakeScale (0, 0, 0);
			}
			if (animated)
				UIView.CommitAnimations ();
		}
	}
}
