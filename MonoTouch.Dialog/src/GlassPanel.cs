/*
 * Builds a modal 3x3 choice panel over a host view and reports which of nine cells was tapped.
 * GlassPanelButton tracks a single touch and fires when it is released inside the button.
 * GlassPanelMultiButton lays out nine of these in a grid, draws the frame and highlights itself,
 * and forwards each tap to its parent GlassPanel's clicked. GlassPanel dims the host with a
 * full-size background button that cancels, and grows the grid in when shown. On dismissal it runs
 * a two-step shrink-out and raises Tapped with the chosen id, 1 to 9 or 0 for cancel, only after
 * its views are removed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Json;

using MonoTouch;
using MonoTouch.CoreAnimation;
using MonoTouch.CoreGraphics;
using MonoTouch.CoreImage;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace MonoTouch.Dialog
{
	//---------------------------
	// GlassPanelButton: A button on a GlassPanel: these will handle detection and reporting on touch events
	//
	public class GlassPanelButton : UIButton
	{
		/// <summary>
		/// Consulted by GlassPanelMultiButton.Draw. It is set when tracking begins, kept in step
		/// with whether the touch is inside, and cleared on release.
		/// </summary>
		public bool pressed = false;
		public int btn_id = 0;
		
		public UIColor NormalColor;
		public UIColor HighlightedColor;
		public UIColor DisabledColor;

		Action<GlassPanelButton> tappedHandler;
		public event Action<GlassPanelButton> Tapped{
			add     { tappedHandler += value; }
			remove  { tappedHandler -= value; }
		}
		
		public GlassPanelButton(RectangleF frame, int btn_id) : base(frame)
		{
			this.btn_id = btn_id;
			
			NormalColor = new UIColor(0.55f, 0.04f, 0.02f, 1.0f);
			HighlightedColor = UIColor.Black;
			DisabledColor = UIColor.Gray;
		}

		public override bool Enabled {
			get { return base.Enabled; }
			// Requires an existing superview. The redraw matters because the parent's Draw skips
			// highlights for disabled buttons.
			set { base.Enabled = value; Superview.SetNeedsDisplay(); }
		}

		public override bool BeginTracking (UITouch uitouch, UIEvent uievent)
		{
			Superview.SetNeedsDisplay();
			pressed = true;
			
			return base.BeginTracking (uitouch, uievent);
		}
		
		public override void EndTracking (UITouch uitouch, UIEvent uievent)
		{
			// Fires only when released while still pressed and enabled. pressed is cleared before
			// the parent redraws so the highlight disappears.
			if(pressed)
				if(Enabled)
					if(tappedHandler != null)
						tappedHandler(this);
			
			pressed = false;
			Superview.SetNeedsDisplay();
			
			base.EndTracking (uitouch, uievent);
		}
		
		public override bool ContinueTracking (UITouch uitouch, UIEvent uievent)
		{
			// Any touch from the event is tested, not necessarily uitouch. Moving outside turns
			// pressed off and moving back turns it on again, so a release outside is not a tap.
			UITouch touch = uievent.AllTouches.AnyObject as UITouch;
			if(Bounds.Contains(touch.LocationInView(this)))
				pressed = true;
			else
				pressed = false;
			
			return base.ContinueTracking (uitouch, uievent);
		}
		
	}
	
	//---------------------------
	// Multibutton for GlassPanel
	//
	public class GlassPanelMultiButton : UIView
	{
		List<GlassPanelButton> buttons = new List<GlassPanelButton>();
		bool pressed = false;
		
		public UIColor NormalColor;
		public UIColor HighlightedColor;
		public UIColor DisabledColor;
		
		Action<GlassPanelButton> tappedHandler;
		public event Action<GlassPanelButton> Tapped{
			add     { tappedHandler += value; }
			remove  { tappedHandler -= value; }
		}

		public GlassPanelMultiButton (RectangleF frame) : base(frame)
		{
			NormalColor = new UIColor(0.55f, 0.04f, 0.02f, 1.0f);
			HighlightedColor = UIColor.Black;
			DisabledColor = UIColor.Gray;
			
			Layer.CornerRadius = 14;
			Layer.MasksToBounds = true;
			
			// Cell size is a third of the frame inset by 4; for a 280-point side bw ≈ 90.67.
			RectangleF f = frame.Inset(4, 4);
			float bw = (f.Width / 3);
			
			// Cells are row-major: index i goes to column i % 3 and row i / 3, past the 4-point
			// inset, and gets id i + 1. For example, i = 5 sits at (4 + 2 * bw, 4 + bw) with id 6.
			for(int i = 0; i < 9; i++){
				GlassPanelButton b = new GlassPanelButton(new RectangleF(4 + (i % 3) * bw, 4 + (i / 3) * bw , bw, bw), i + 1);
				// The parent is resolved at tap time, so this view must be a direct subview of a
				// GlassPanel.
				b.Tapped += (o) => {
					GlassPanel p = Superview as GlassPanel;
					p.clicked(o.btn_id);
				};
				AddSubview(b);
				buttons.Add(b);
			}
		}
		

		public override void Draw (RectangleF rect)
		{
			CGContext c = UIGraphics.GetCurrentContext();
			
			RectangleF b = Bounds;
			UIColor color = NormalColor;
			float alpha = 1.0f;
				
			// Each clip intersects the one before. The bounds at radius 14 get a mid-gray
			// gradient, and a 1-point inset at radius 13 gets a darker one, leaving a thin rim. A
			// 4-point inset at radius 10 is then filled with NormalColor.
			CGPath p = GraphicsUtil.MakeRoundedRectPath((b), 14);
			c.AddPath(p);
			c.Clip();
			
			
			using(CGColorSpace cs = CGColorSpace.CreateDeviceRGB()){
				PointF midTop = new PointF(b.GetMidX(), 0);
				PointF midBot = new PointF(b.GetMidX(), b.GetMaxY());
				
				// Outer gradiant
				using(CGGradient g = new CGGradient(cs, new float[]{0.23f, 0.23f, 0.23f, alpha,  0.47f, 0.47f, 0.47f, alpha}, new float[]{0f, 1f})){
					c.DrawLinearGradient(g, midTop, midBot, 0);
				}
				
				p = GraphicsUtil.MakeRoundedRectPath((b.Inset(1, 1)), 13);
				c.AddPath(p);
				c.Clip();
				
				// Inner Gradient
				using(CGGradient g = new CGGradient(cs, new float[]{0.05f, 0.05f, 0.05f, alpha,  0.15f, 0.15f, 0.15f, alpha}, new float[]{0f, 1f})){
					c.DrawLinearGradient(g, midTop, midBot, 0);
				}
				
				RectangleF f = b.Inset(4, 4);
				p = GraphicsUtil.MakeRoundedRectPath(f, 10);
				c.AddPath(p);
				
				c.Clip();
				
				color.SetFill();
				c.FillRect(f);

				c.SaveState();
				
				// Only cells whose buttons are pressed and enabled are filled with
				// HighlightedColor, using each button's frame as laid out in this view.
				foreach(GlassPanelButton btn in buttons){
					if(!btn.pressed || !btn.Enabled)
						continue;
					
					HighlightedColor.SetFill();
					c.FillRect(btn.Frame);					
				}
								
				// Buttons dividers
				HighlightedColor.SetFill();
				
				
				// Divider positions come from the bounds width / 3, used for both axes. On a 280
				// square the lines sit at 93.3 and 185.7 in each direction, each 1 point wide.
				float bw = (b.Width / 3);
				GraphicsUtil.FillRoundedRect(c, new RectangleF(b.Left, b.Y + (bw * 1), b.Width, 1), 0);
				GraphicsUtil.FillRoundedRect(c, new RectangleF(b.Left, b.Y + (bw * 2) - 1, b.Width, 1), 0);
				GraphicsUtil.FillRoundedRect(c, new RectangleF(b.Left + (bw * 1), b.Y, 1, b.Height), 0);
				GraphicsUtil.FillRoundedRect(c, new RectangleF(b.Left + (bw * 2) - 1, b.Y, 1, b.Height), 0);
				
				c.RestoreState();
				
				//
				// Stroke around the outside
				//
				c.SetLineWidth(2);
				// p is still the inset-4 path. It is turned into a 2-point ring and clipped within
				// the inset-4 clip still in force, so only the ring's inner point is painted with
				// the translucent white-to-gray gradient.
				c.AddPath(p);
				c.ReplacePathWithStrokedPath();
				c.Clip();
				using(CGGradient g = new CGGradient(cs, new float[]{1f, 1f, 1f, 0.5f,  0.5f, 0.5f, 0.5f, 0.5f}, new float[]{0f, 1f})){
					c.DrawLinearGradient(g, midTop, midBot, 0);
				}				
			}
		}
	}
	
	//-----------------------------------
	// GlassPanel: creates a GlassPanel for presenting user choice
	//
	
	public class GlassPanelEventArgs : EventArgs{
			/// <summary>
			/// Immutable carrier of the chosen id for Tapped handlers.
			/// </summary>
			private readonly int _btn_id;
			public GlassPanelEventArgs (int btn_id){
				_btn_id = btn_id;
			}
			public int ButtonId{
			  get { return _btn_id; }
			}
	}
	
	// the main thing: GlassPanel (a derived UIView)
	public class GlassPanel : UIView{
		
		private MonoTouch.UIKit.UIButton panelBackground;
		private GlassPanelMultiButton panelButton;
		float animationOffset;
		/// <summary>
		/// Result handed to Tapped: 1 to 9 for a cell, 0 when the background was tapped.
		/// </summary>
		public int btn_id = 0;
		
		public GlassPanel (string[] text, string[] imgs){
			
			AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight;
		}
		
		EventHandler<GlassPanelEventArgs> tappedHandler;
		public event EventHandler<GlassPanelEventArgs> Tapped { 
			add {
				tappedHandler += value;
			}
			remove {
				tappedHandler -= value;
			}
		}
	
	
#region Panel appear animations
		
		/// <summary>
		/// Multiplies onto the current transform, so the show animation's 0.5 followed by 2
		/// restores the identity scale.
		/// </summary>
		private void ReScale(UIView vw, float x, float y){
			CGAffineTransform tr = vw.Transform;
			tr.Scale(x, y);
			vw.Transform = tr ;
		}
		
		private void RepositionY(UIView vw, float yDelta){
			RectangleF b = vw.Frame;
			b.Y += yDelta;
			vw.Frame = b;
		}
		
		
		// Show the panel => enter animation step 1
		public void ShowInView(UIView vw, float offset)
		{
			Frame = vw.Frame;
			
			// pushes the panel up from center
			float positionOffset = 50.0f;
			animationOffset = offset;

			// Create the background
			panelBackground = new MonoTouch.UIKit.UIButton(MonoTouch.UIKit.UIButtonType.Custom);
			panelBackground.Frame = this.Frame;
			panelBackground.AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight;
			panelBackground.BackgroundColor = MonoTouch.UIKit.UIColor.Black;

			// Any tap outside the grid lands on this background and cancels.
			panelBackground.TouchUpInside += delegate(object sender, EventArgs e) {
				cancel();			
			};
			AddSubview(panelBackground);

			// Create the panel button			
			// Fit panel inside window
			int sidelen;
			sidelen = (int) (Frame.Width - 40);

			
			// For a 320x480 host, sidelen = 280 and the origin is (20, (480 - 280) / 2 - 50) =
			// (20, 50): a 280 square raised 50 points above centre.
			panelButton = new GlassPanelMultiButton(new RectangleF(20, (Frame.Height - sidelen) / 2 - positionOffset, sidelen, sidelen));
			panelButton.NormalColor = UIColor.FromRGB(200,200,200);
			panelButton.HighlightedColor = UIColor.Gray;
			panelButton.DisabledColor = UIColor.Black;			

			
			// Added after the background so the grid is on top and gets its own touches.
			AddSubview(panelButton);
			
			vw.AddSubview(this);

			// Start anim
			panel_showanimate_step1();
		}
		
		void panel_showanimate_step1(){ 
			
			// Initial state is half scale, an invisible backdrop and the grid pushed down by the
			// offset. The 0.15 s animation reverses all three, ending at full size, a 0.6 backdrop
			// alpha and the laid-out position.
			ReScale(panelButton, .5f, .5f);
			
			panelBackground.Alpha = 0f;
			RepositionY(panelButton, animationOffset);
						
			UIView.Animate(0.15, delegate{ 
				ReScale(panelButton, 2f, 2f); 
				
				panelBackground.Alpha = 0.6f;
				RepositionY(panelButton, -animationOffset);
				
			}, delegate{
			});
			
		}
#endregion		

#region Panel Disappear Animations
		
				
		// triggered by GlassPanelButton when button clicked
		public void clicked(int id){
						
			// Called from GlassPanelMultiButton's tap handler. The id is stored first because
			// report_tap reads it only after the hide animation finishes.
			btn_id = id;
			panel_hideanimate_step1();
		}
		
		// called when the background is cancelled
		void cancel()
		{
			btn_id = 0;
			panel_hideanimate_step1();
		}

		
		// Hide the GlassPanel => exit animation step 1
		// The "not quite" elastic bounce
		void panel_hideanimate_step1(){
			// Swells the grid by 10% in 0.05 s, then waits another 0.05 s on a timer before step
			// 2.
			UIView.Animate(0.05, delegate{
				ReScale(panelButton, 1.1f, 1.1f);
			},
			delegate{
				NSTimer.CreateScheduledTimer(0.05, delegate {
					panel_hideanimate_step2();
				});
			});
		}
		
		// Hide the GlassPanel => exit animation step 2
		void panel_hideanimate_step2() {
			
			// Over 0.15 s the backdrop fades to 0.1, the grid shrinks from 1.1x to 0.11x, and it
			// slides down by the offset.
			UIView.Animate(0.15, delegate {
				panelBackground.Alpha = 0.1f;
				ReScale(panelButton, .1f, .1f);
				RepositionY(panelButton, animationOffset);
				
			},
			delegate {
				// Backdrop, grid and this view leave the host before notifying. The event fires
				// 0.05 s later, about 0.3 s after the tap.
				panelBackground.RemoveFromSuperview();
				panelButton.RemoveFromSuperview();
				this.RemoveFromSuperview();
				
				// Notify
				NSTimer.CreateScheduledTimer(0.05, delegate {
					report_tap();		
				});
			});
		}
		
		void report_tap()
		{
			// With no subscribers the chosen id is discarded.
			if ( tappedHandler  == null) {
				return;
			}
			tappedHandler(this, new GlassPanelEventArgs(btn_id));
		}
		
#endregion
		
	}
}
