// Stand-in for the iOS host: MonoTouch.UIKit views and controls. Views keep their state (text,
// title, image, hidden, enabled, frame) and raise their events when the device console touches
// them; drawing does nothing. Not the real platform.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using MonoTouch.CoreAnimation;
using MonoTouch.CoreGraphics;
using MonoTouch.Foundation;

namespace MonoTouch.UIKit
{
	/// <summary>
	/// Imitates UIKit views and controls. Each view keeps its state and a tree of subviews.
	/// Controls and gesture recognizers raise their events when the console calls PressDown,
	/// PressUp, Tap, Flip, Type or Pan. Drawing and animation timing do nothing.
	/// </summary>
	[Flags]
	public enum UIViewAutoresizing { None = 0, FlexibleLeftMargin = 1, FlexibleWidth = 2, FlexibleRightMargin = 4, FlexibleTopMargin = 8, FlexibleHeight = 16, FlexibleBottomMargin = 32 }
	public enum UIControlState { Normal = 0, Highlighted = 1, Disabled = 2, Selected = 4 }
	public enum UIButtonType { Custom, RoundedRect }
	public enum UIViewAnimationCurve { EaseInOut, EaseIn, EaseOut, Linear }
	public enum UIUserInterfaceIdiom { Phone, Pad }
	public enum UITextSpellCheckingType { Default, No, Yes }
	public enum UIReturnKeyType { Default, Go, Done }
	public enum UIActivityIndicatorViewStyle { WhiteLarge, White, Gray }
	public enum UIGestureRecognizerState { Possible, Began, Changed, Ended, Cancelled, Failed }

	public class UIColor : NSObject
	{
		public UIColor (float red, float green, float blue, float alpha) { R = red; G = green; B = blue; A = alpha; }
		public float R, G, B, A;
		public UIImage PatternImage { get; private set; }

		public static UIColor White { get { return new UIColor (1, 1, 1, 1); } }
		public static UIColor Black { get { return new UIColor (0, 0, 0, 1); } }
		public static UIColor Gray { get { return new UIColor (0.5f, 0.5f, 0.5f, 1); } }
		public static UIColor Green { get { return new UIColor (0, 1, 0, 1); } }
		public static UIColor Red { get { return new UIColor (1, 0, 0, 1); } }
		public static UIColor Orange { get { return new UIColor (1, 0.5f, 0, 1); } }
		public static UIColor Clear { get { return new UIColor (0, 0, 0, 0); } }
		public static UIColor FromRGB (int red, int green, int blue) { return new UIColor (red / 255f, green / 255f, blue / 255f, 1); }
		public static UIColor FromRGBA (float red, float green, float blue, float alpha) { return new UIColor (red, green, blue, alpha); }
		public static UIColor FromPatternImage (UIImage image) { return new UIColor (0, 0, 0, 1) { PatternImage = image }; }
		public void SetColor () {}
		public void SetFill () {}
	}

	public class UIFont : NSObject
	{
		public string Name { get; private set; }
		public float PointSize { get; private set; }
		public static UIFont FromName (string name, float size) { return new UIFont { Name = name, PointSize = size }; }
		public static UIFont SystemFontOfSize (float size) { return FromName ("System", size); }
		public static UIFont BoldSystemFontOfSize (float size) { return FromName ("System-Bold", size); }
	}

	public class UIImage : NSObject
	{
		public string FileName { get; private set; }

		/// <summary>Null when the file is not beside the app, as on the device.</summary>
		public static UIImage FromFile (string filename)
		{
			var path = Path.Combine (AppContext.BaseDirectory, filename);
			return File.Exists (path) ? new UIImage { FileName = filename } : null;
		}

		public static UIImage FromBundle (string name) { return FromFile (name); }
		public void Draw (RectangleF rect, CGBlendMode mode, float alpha) {}
		public override string ToString () { return FileName; }
	}

	public static class UIGraphics
	{
		/// <summary>
		/// This stub always gives a new context; UIKit gives null outside drawing.
		/// </summary>
		public static CGContext GetCurrentContext () { return new CGContext (); }
	}

	public static class UIKeyboard
	{
		public static readonly NSString WillShowNotification = new NSString ("UIKeyboardWillShowNotification");
		public static readonly NSString WillHideNotification = new NSString ("UIKeyboardWillHideNotification");
	}

	public class UITouch : NSObject
	{
		public PointF Location;
		/// <summary>
		/// This stub ignores the view and gives the stored point; UIKit converts the point into
		/// that view's coordinates.
		/// </summary>
		public PointF LocationInView (UIView view) { return Location; }
	}

	public class UIEvent : NSObject
	{
		public NSSet AllTouches { get; set; }
	}

	public class UIView : NSObject
	{
		readonly List<UIView> subviews = new List<UIView> ();
		readonly List<UIGestureRecognizer> gestures = new List<UIGestureRecognizer> ();
		RectangleF frame;

		public UIView () {}
		public UIView (IntPtr handle) : base (handle) {}
		public UIView (RectangleF frame) { this.frame = frame; }

		public virtual RectangleF Frame { get { return frame; } set { frame = value; } }
		/// <summary>
		/// Here the origin is always zero and the setter keeps only the size; in UIKit, bounds
		/// carry their own origin.
		/// </summary>
		public RectangleF Bounds {
			get { return new RectangleF (0, 0, frame.Width, frame.Height); }
			set { frame.Size = value.Size; }
		}
		public UIView Superview { get; private set; }
		public UIView[] Subviews { get { return subviews.ToArray (); } }
		public virtual bool Hidden { get; set; }
		public float Alpha { get; set; } = 1;
		public virtual UIColor BackgroundColor { get; set; }
		public CGAffineTransform Transform { get; set; } = CGAffineTransform.MakeIdentity ();
		public CALayer Layer { get; } = new CALayer ();
		public UIViewAutoresizing AutoresizingMask { get; set; }
		public bool ClipsToBounds { get; set; }
		public bool UserInteractionEnabled { get; set; } = true;
		public UIGestureRecognizer[] GestureRecognizers { get { return gestures.ToArray (); } }
		public bool IsFirstResponder { get; private set; }

		public virtual void AddSubview (UIView view)
		{
			if (view.Superview != null)
				view.RemoveFromSuperview ();
			subviews.Add (view);
			view.Superview = this;
		}

		public void RemoveFromSuperview ()
		{
			if (Superview != null)
				Superview.subviews.Remove (this);
			Superview = null;
		}

		public void AddGestureRecognizer (UIGestureRecognizer g)
		{
			g.View = this;
			gestures.Add (g);
		}

		/// <summary>
		/// This stub does nothing here; in UIKit the call schedules Draw.
		/// </summary>
		public void SetNeedsDisplay () {}
		public virtual void Draw (RectangleF rect) {}
		public virtual void LayoutSubviews () {}

		/// <summary>
		/// This stub always succeeds; UIKit refuses a view that cannot become first responder.
		/// </summary>
		public virtual bool BecomeFirstResponder () { IsFirstResponder = true; return true; }
		public virtual bool ResignFirstResponder () { IsFirstResponder = false; return true; }

		public RectangleF ConvertRectFromView (RectangleF rect, UIView from)
		{
			PointF a = Origin (from), b = Origin (this);
			return new RectangleF (rect.X + a.X - b.X, rect.Y + a.Y - b.Y, rect.Width, rect.Height);
		}

		static PointF Origin (UIView v)
		{
			float x = 0, y = 0;
			for (; v != null; v = v.Superview) {
				x += v.Frame.X;
				y += v.Frame.Y;
			}
			return new PointF (x, y);
		}

		// Animations end at once, then their completion runs.
		public static void Animate (double duration, NSAction animation, NSAction completion)
		{
			animation ();
			if (completion != null)
				completion ();
		}

		public static void Animate (double duration, NSAction animation) { animation (); }
		public static void BeginAnimations (string id) {}
		public static void SetAnimationDuration (double duration) {}
		public static void SetAnimationCurve (UIViewAnimationCurve curve) {}
		public static void CommitAnimations () {}
	}

	public class UIImageView : UIView
	{
		public UIImageView () {}
		public UIImageView (IntPtr handle) : base (handle) {}
		public UIImageView (RectangleF frame) : base (frame) {}
		public UIImageView (UIImage image) { Image = image; }
		public UIImage Image { get; set; }
	}

	public class UILabel : UIView
	{
		public UILabel () {}
		public UILabel (RectangleF frame) : base (frame) {}
		public string Text { get; set; }
		public UIFont Font { get; set; }
	}

	public class UIControl : UIView
	{
		bool enabled = true;
		public UIControl () {}
		public UIControl (RectangleF frame) : base (frame) {}

		public virtual bool Enabled { get { return enabled; } set { enabled = value; } }
		public bool Selected { get; set; }

		public event EventHandler TouchDown;
		public event EventHandler TouchUpInside;
		public event EventHandler TouchUpOutside;
		public event EventHandler TouchCancel;
		public event EventHandler ValueChanged;

		public virtual bool BeginTracking (UITouch uitouch, UIEvent uievent) { return true; }
		public virtual bool ContinueTracking (UITouch uitouch, UIEvent uievent) { return true; }
		public virtual void EndTracking (UITouch uitouch, UIEvent uievent) {}

		/// <summary>The finger goes down on the control (console: hold).</summary>
		public void PressDown ()
		{
			if (!Enabled)
				return;
			var touch = new UITouch { Location = new PointF (Bounds.Width / 2, Bounds.Height / 2) };
			BeginTracking (touch, new UIEvent { AllTouches = new NSSet (touch) });
			if (TouchDown != null)
				TouchDown (this, EventArgs.Empty);
		}

		/// <summary>The finger lifts inside the control (console: tap, hold).</summary>
		public void PressUp ()
		{
			if (!Enabled)
				return;
			var touch = new UITouch { Location = new PointF (Bounds.Width / 2, Bounds.Height / 2) };
			EndTracking (touch, new UIEvent { AllTouches = new NSSet (touch) });
			if (TouchUpInside != null)
				TouchUpInside (this, EventArgs.Empty);
		}

		/// <summary>The finger lifts outside the control.</summary>
		public void PressUpOutside ()
		{
			if (TouchUpOutside != null)
				TouchUpOutside (this, EventArgs.Empty);
		}

		public void Tap () { PressDown (); PressUp (); }

		protected void RaiseValueChanged ()
		{
			if (ValueChanged != null)
				ValueChanged (this, EventArgs.Empty);
		}
	}

	public class UIButton : UIControl
	{
		readonly Dictionary<UIControlState, string> titles = new Dictionary<UIControlState, string> ();
		readonly Dictionary<UIControlState, UIImage> images = new Dictionary<UIControlState, UIImage> ();

		public UIButton () {}
		public UIButton (IntPtr handle) {}
		public UIButton (RectangleF frame) : base (frame) {}
		/// <summary>
		/// UIKit builds a button of the given type; this stub ignores the type.
		/// </summary>
		public UIButton (UIButtonType type) {}

		public UIFont Font { get; set; }
		public void SetTitle (string title, UIControlState state) { titles [state] = title; }
		public string Title (UIControlState state)
		{
			string t;
			return titles.TryGetValue (state, out t) ? t : (state == UIControlState.Normal ? null : Title (UIControlState.Normal));
		}
		/// <summary>
		/// This stub always gives the Normal title; UIKit gives the title for the button's current
		/// state.
		/// </summary>
		public string CurrentTitle { get { return Title (UIControlState.Normal); } }
		public void SetImage (UIImage image, UIControlState state) { images [state] = image; }
		/// <summary>
		/// This stub ignores its arguments; UIKit stores the image for that state.
		/// </summary>
		public void SetBackgroundImage (UIImage image, UIControlState state) {}
	}

	public class UISwitch : UIControl
	{
		bool on;
		public UISwitch () {}
		public UISwitch (RectangleF frame) : base (frame) {}
		public bool On { get { return on; } set { on = value; } }
		/// <summary>The user flips the switch.</summary>
		public void Flip () { on = !on; RaiseValueChanged (); }
	}

	public class UITextField : UIControl
	{
		public UITextField () {}
		public UITextField (RectangleF frame) : base (frame) {}
		public string Text { get; set; } = "";
		public string Placeholder { get; set; }
		public UIFont Font { get; set; }
		public UITextSpellCheckingType SpellCheckingType { get; set; }
		public event EventHandler EditingChanged;
		/// <summary>The user types: the text changes and the field reports it.</summary>
		public void Type (string text)
		{
			Text = text;
			if (EditingChanged != null)
				EditingChanged (this, EventArgs.Empty);
		}
	}

	public class UITextView : UIScrollView
	{
		public UITextView () {}
		public UITextView (RectangleF frame) : base (frame) {}
		public string Text { get; set; } = "";
		public UIFont Font { get; set; }
		public UIReturnKeyType ReturnKeyType { get; set; }
		public event EventHandler Changed;
		/// <summary>The user types at the end of the text; setting Text in code raises nothing.</summary>
		public void Type (string text)
		{
			Text += text;
			if (Changed != null)
				Changed (this, EventArgs.Empty);
		}
	}

	public class UIScrollView : UIView
	{
		public UIScrollView () {}
		public UIScrollView (RectangleF frame) : base (frame) {}
		public SizeF ContentSize { get; set; }
		public PointF ContentOffset { get; set; }
		public bool ScrollEnabled { get; set; } = true;
		public bool PagingEnabled { get; set; }
		public bool ShowsHorizontalScrollIndicator { get; set; }
		public bool ShowsVerticalScrollIndicator { get; set; }
	}

	public class UIActivityIndicatorView : UIView
	{
		public UIActivityIndicatorView () {}
		/// <summary>
		/// This stub ignores the style.
		/// </summary>
		public UIActivityIndicatorView (UIActivityIndicatorViewStyle style) {}
		public bool IsAnimating { get; private set; }
		public void StartAnimating () { IsAnimating = true; }
		public void StopAnimating () { IsAnimating = false; }
	}

	public class UISearchBarTextChangedEventArgs : EventArgs
	{
		public UISearchBarTextChangedEventArgs (string text) { SearchText = text; }
		public string SearchText { get; private set; }
	}

	public class UISearchBar : UIView
	{
		public UISearchBar () {}
		public UISearchBar (RectangleF frame) : base (frame) {}
		public string Text { get; set; } = "";
		public string Placeholder { get; set; }
		public event EventHandler<UISearchBarTextChangedEventArgs> TextChanged;
		public void Type (string text)
		{
			Text = text;
			if (TextChanged != null)
				TextChanged (this, new UISearchBarTextChangedEventArgs (text));
		}
	}

	public class UIGestureRecognizer : NSObject
	{
		readonly List<NSAction> targets = new List<NSAction> ();
		public UIView View { get; internal set; }
		public bool Enabled { get; set; } = true;
		public UIGestureRecognizerState State { get; protected set; }
		public Func<UIGestureRecognizer, bool> ShouldBegin { get; set; }
		protected PointF location;

		public void AddTarget (NSAction target) { targets.Add (target); }
		public PointF LocationInView (UIView view) { return location; }

		protected void Send (UIGestureRecognizerState state)
		{
			State = state;
			foreach (var t in targets)
				t ();
		}
	}

	public class UITapGestureRecognizer : UIGestureRecognizer
	{
		/// <summary>The user taps the view.</summary>
		public void Tap ()
		{
			if (Enabled)
				Send (UIGestureRecognizerState.Ended);
		}
	}

	public class UIPanGestureRecognizer : UIGestureRecognizer
	{
		PointF start, velocity;

		public PointF VelocityInView (UIView view) { return velocity; }
		public PointF TranslationInView (UIView view) { return new PointF (location.X - start.X, location.Y - start.Y); }

		/// <summary>The user drags a finger from one point of the view to another and lifts it.</summary>
		public void Pan (PointF from, PointF to)
		{
			start = location = from;
			// This stub multiplies the drag distance by a fixed four, so a drag from (0,0) to
			// (10,0) gives (40,0). UIKit measures velocity in points per second from the touches.
			velocity = new PointF ((to.X - from.X) * 4, (to.Y - from.Y) * 4);
			if (!Enabled || (ShouldBegin != null && !ShouldBegin (this)))
				return;
			Send (UIGestureRecognizerState.Began);
			location = to;
			Send (UIGestureRecognizerState.Changed);
			Send (UIGestureRecognizerState.Ended);
		}
	}
}
