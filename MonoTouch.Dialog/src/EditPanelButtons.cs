/*
 * Supplies the touch-tracking button and the gradient-drawn rounded container that make up an
 * EditPanel's content. EditPanelButton tracks whether a touch stays inside it and fires its Tapped
 * handler on release. Each change asks its superview to redraw so the pressed state is painted
 * there. EditPanelMultiButton creates three such buttons with ids 7 to 9 and a full-size
 * UITextView seeded with the panel's text. A button tap or the Return key is forwarded to the
 * parent EditPanel's clicked. Its Draw paints layered rounded frames, a highlight under each
 * pressed enabled button, and divider lines at thirds of the width.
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
	// EditPanelButton: A button on a EditPanel: these will handle detection and reporting on touch events
	//
	public class EditPanelButton : UIButton
	{
		/// <summary>
		/// Read by the parent's Draw to paint the highlight. It is true while a touch that began
		/// here is inside the bounds.
		/// </summary>
		public bool pressed = false;
		public int btn_id = 0;
		
		public UIColor NormalColor;
		public UIColor HighlightedColor;
		public UIColor DisabledColor;

		Action<EditPanelButton> tappedHandler;
		public event Action<EditPanelButton> Tapped{
			add     { tappedHandler += value; }
			remove  { tappedHandler -= value; }
		}
		
		public EditPanelButton(RectangleF frame, int btn_id) : base(frame)
		{
			this.btn_id = btn_id;
			
			NormalColor = new UIColor(0.55f, 0.04f, 0.02f, 1.0f);
			HighlightedColor = UIColor.Black;
			DisabledColor = UIColor.Gray;
		}

		public override bool Enabled {
			get { return base.Enabled; }
			// The setter calls into Superview, so the button must already have one. The redraw
			// refreshes the highlight, which the parent skips for disabled buttons.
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
			// A tap is reported only if ContinueTracking last saw the touch inside and the button
			// is enabled. pressed is cleared before the redraw so the highlight disappears.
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
			// Tests any touch from the event rather than uitouch. With one finger down these are
			// the same, so dragging out clears pressed and a release outside reports nothing.
			UITouch touch = uievent.AllTouches.AnyObject as UITouch;
			if(Bounds.Contains(touch.LocationInView(this)))
				pressed = true;
			else
				pressed = false;
			
			return base.ContinueTracking (uitouch, uievent);
		}
		
	}
	
	//---------------------------
	// Multibutton for EditPanel
	//
	public class EditPanelMultiButton : UIView
	{
		List<EditPanelButton> buttons = new List<EditPanelButton>();
		bool pressed = false;
		
		public UIColor NormalColor;
		public UIColor HighlightedColor;
		public UIColor DisabledColor;
		UITextView edit;
		string txt;
		
		Action<EditPanelButton> tappedHandler;
		public event Action<EditPanelButton> Tapped{
			add     { tappedHandler += value; }
			remove  { tappedHandler -= value; }
		}

		public EditPanelMultiButton (RectangleF frame, string txt) : base(frame)
		{
			NormalColor = new UIColor(0.55f, 0.04f, 0.02f, 1.0f);
			HighlightedColor = UIColor.Black;
			DisabledColor = UIColor.Gray;
			
			AutoresizingMask = UIViewAutoresizing.FlexibleLeftMargin | UIViewAutoresizing.FlexibleRightMargin | UIViewAutoresizing.FlexibleTopMargin | UIViewAutoresizing.FlexibleBottomMargin;
			
			Layer.CornerRadius = 14;
			Layer.MasksToBounds = true;

			// Button cells are thirds of the frame inset by 4 on each side; for a 280-wide frame
			// bw ≈ 90.67.
			RectangleF f =  frame.Inset(4, 4);
			
			float bw = (f.Width / 3);
			
			// Only indices 6 to 8 are built. These fall in row i / 3 = 2 at y = 4 + 2 * bw,
			// columns 0 to 2, with ids 7, 8 and 9.
			for(int i = 6; i < 9; i++){
				EditPanelButton b = new EditPanelButton(new RectangleF(4 + (i % 3) * bw, 4 + (i / 3) * bw , bw, bw), i + 1);
				// The parent EditPanel is looked up at tap time, so this view must be its direct
				// subview. The button id is passed along with the text view's current text.
				b.Tapped += (o) => {
					EditPanel p = Superview as EditPanel;
					p.clicked(o.btn_id, edit.Text);
				};
				buttons.Add(b);

			}
			
			// Edit TextBox
			RectangleF g = Bounds;
			edit = new UITextView (g);
			edit.AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight;
			edit.Font = UIFont.SystemFontOfSize(16.0f);
			edit.ReturnKeyType = UIReturnKeyType.Done;
			
			// Return inserts a newline, since ReturnKeyType only relabels the key, and a pasted
			// newline has the same effect. The newline is stripped, the text is submitted with id
			// -1, and the keyboard is dismissed.
			edit.Changed += (object o, EventArgs e) => {
				string s = edit.Text;
				if(s.Contains("\n"))
				{
					// GO
					edit.Text = s.Replace("\n", "");
					EditPanel p = Superview as EditPanel;
					p.clicked(-1, edit.Text);
					edit.ResignFirstResponder();
				}		
			};
			edit.Text = txt;
			AddSubview(edit);
			// The keyboard is requested as soon as the view is constructed.
			edit.BecomeFirstResponder();

		}
		

		public override void Draw (RectangleF rect)
		{
			CGContext c = UIGraphics.GetCurrentContext();
			
			RectangleF b = Bounds;
			UIColor color = NormalColor;
			float alpha = 1.0f;
				
			// Drawing uses clips that only ever narrow. The bounds at radius 14 get a mid-gray
			// gradient. A 1-point inset at radius 13 gets a near-black one, leaving a thin light
			// rim. A 4-point inset at radius 10 is then filled with NormalColor.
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
				
				// Each pressed, enabled button's frame is filled with HighlightedColor; the frames
				// are already in this view's coordinates.
				foreach(EditPanelButton btn in buttons){
					if(!btn.pressed || !btn.Enabled)
						continue;
					
					HighlightedColor.SetFill();
					c.FillRect(btn.Frame);					
				}
				HighlightedColor.SetFill();
				
				
				// The same third of the width is used for both axes. For a 280-wide view the lines
				// fall at 93.3 and 185.7 (186.7 - 1), each 1 point wide.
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
				// p is still the inset-4 path. Widening it to a 2-point ring and clipping, inside
				// the inset-4 clip still in force, leaves only its inner 1 point, which is painted
				// with a half-transparent white-to-gray gradient.
				c.AddPath(p);
				c.ReplacePathWithStrokedPath();
				c.Clip();
				using(CGGradient g = new CGGradient(cs, new float[]{1f, 1f, 1f, 0.5f,  0.5f, 0.5f, 0.5f, 0.5f}, new float[]{0f, 1f})){
					c.DrawLinearGradient(g, midTop, midBot, 0);
				}				
			}
		}
	}
}
