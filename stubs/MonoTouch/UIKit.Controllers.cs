// Stand-in for the iOS host: MonoTouch.UIKit controllers, alerts, bar items, the application and
// its delegate. A controller loads its view (from its nib, when it has one) on first use and
// hears ViewDidLoad/ViewWillAppear/ViewDidAppear as its screen comes to the front. Not the real
// platform.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using MonoTouch.Foundation;

namespace MonoTouch.UIKit
{
	public enum UIBarButtonSystemItem { Done, Cancel, Edit, Save, Add, FlexibleSpace, FixedSpace, Compose, Reply, Action, Organize, Bookmarks, Search, Refresh, Stop, Camera, Trash, Play, Pause, Rewind, FastForward, Undo, Redo }
	public enum UIBarButtonItemStyle { Plain, Bordered, Done }

	public class UIScreen : NSObject
	{
		public static readonly UIScreen MainScreen = new UIScreen ();
		/// <summary>
		/// Fixed to a 320 by 480 point screen, whatever the host.
		/// </summary>
		public RectangleF Bounds { get { return new RectangleF (0, 0, 320, 480); } }
	}

	public class UIDevice : NSObject
	{
		public static readonly UIDevice CurrentDevice = new UIDevice ();
		/// <summary>A fixed made-up id of this stand-in device.</summary>
		public string UniqueIdentifier { get { return "0f1e2d3c4b5a69788796a5b4c3d2e1f0a1b2c3d4"; } }
		/// <summary>
		/// This and the next two are fixed, unlike the real properties, which report the device the
		/// app runs on.
		/// </summary>
		public string SystemVersion { get { return "6.1"; } }
		public string Model { get { return "iPhone"; } }
		public UIUserInterfaceIdiom UserInterfaceIdiom { get { return UIUserInterfaceIdiom.Phone; } }
	}

	public class UIBarButtonItem : NSObject
	{
		public UIBarButtonItem (UIBarButtonSystemItem item) { Title = item.ToString (); }
		public UIBarButtonItem (UIBarButtonSystemItem item, EventHandler handler) : this (item) { Clicked += handler; }
		public UIBarButtonItem (string title, UIBarButtonItemStyle style, EventHandler handler) { Title = title; Clicked += handler; }
		public string Title { get; set; }
		public bool Enabled { get; set; } = true;
		public event EventHandler Clicked;
		public void Click ()
		{
			if (Enabled && Clicked != null)
				Clicked (this, EventArgs.Empty);
		}
	}

	public class UINavigationItem : NSObject
	{
		public string Title { get; set; }
		public UIBarButtonItem RightBarButtonItem { get; set; }
		public UIBarButtonItem LeftBarButtonItem { get; set; }
		public void SetRightBarButtonItem (UIBarButtonItem item, bool animated) { RightBarButtonItem = item; }
		public void SetLeftBarButtonItem (UIBarButtonItem item, bool animated) { LeftBarButtonItem = item; }
	}

	public class UINavigationBar : UIView
	{
	}

	public class UITabBarItem : NSObject
	{
		/// <summary>
		/// Image and tag are dropped, while the real item keeps both.
		/// </summary>
		public UITabBarItem (string title, UIImage image, int tag) { Title = title; }
		public string Title { get; set; }
	}

	public class UIViewController : NSObject
	{
		UIView view;
		string title;

		public UIViewController () {}
		public UIViewController (IntPtr handle) : base (handle) {}
		public UIViewController (string nibName, NSBundle bundle) { NibName = nibName; }

		public string NibName { get; private set; }
		/// <summary>The views that the nib connected to this controller's outlets, by outlet name.</summary>
		public readonly Dictionary<string, UIView> Outlets = new Dictionary<string, UIView> ();
		public bool IsViewLoaded { get { return view != null; } }

		public UIView View {
			get {
				if (view == null) {
					view = Nib.Load (this) ?? new UIView (UIScreen.MainScreen.Bounds);
					ViewDidLoad ();
				}
				return view;
			}
			set { view = value; }
		}

		public string Title {
			get { return title ?? NavigationItem.Title; }
			set { title = value; }
		}
		public UINavigationItem NavigationItem { get; } = new UINavigationItem ();
		public UITabBarItem TabBarItem { get; set; }
		public UIViewController ParentViewController { get; internal set; }
		public UIViewController PresentedViewController { get; private set; }
		public UIViewController PresentingViewController { get; private set; }
		public UIViewController ModalViewController { get { return PresentedViewController; } }

		public UINavigationController NavigationController {
			get {
				for (var p = ParentViewController; p != null; p = p.ParentViewController)
					if (p is UINavigationController)
						return (UINavigationController)p;
				return null;
			}
		}

		public UITabBarController TabBarController {
			get {
				for (var p = ParentViewController; p != null; p = p.ParentViewController)
					if (p is UITabBarController)
						return (UITabBarController)p;
				return null;
			}
		}

		public virtual void ViewDidLoad () {}
		public virtual void ViewWillAppear (bool animated) {}
		public virtual void ViewDidAppear (bool animated) {}
		public virtual void ViewWillDisappear (bool animated) {}
		public virtual void ViewDidDisappear (bool animated) {}
		public virtual void ViewDidUnload () {}
		public virtual void DidReceiveMemoryWarning () {}

		/// <summary>Brings the controller's screen to the front: loads the view and tells it that it appears.</summary>
		internal virtual void Appear ()
		{
			var v = View;
			ViewWillAppear (false);
			ViewDidAppear (false);
		}

		public void PresentViewController (UIViewController vc, bool animated, NSAction completion)
		{
			// As on the device, a child controller presents over the whole screen: from its root.
			var top = this;
			while (top.ParentViewController != null)
				top = top.ParentViewController;
			while (top.PresentedViewController != null)
				top = top.PresentedViewController;
			top.PresentedViewController = vc;
			vc.PresentingViewController = top;
			// Completion runs at once, not after a presentation animation, and the presenting
			// controller hears no disappearance callbacks.
			vc.Appear ();
			if (completion != null)
				completion ();
		}

		public void PresentModalViewController (UIViewController vc, bool animated) { PresentViewController (vc, animated, null); }

		/// <summary>Dismisses what this controller presents or, when it presents nothing, itself.</summary>
		public void DismissViewController (bool animated, NSAction completion)
		{
			// No appearance callbacks run: the dismissed controller hears no ViewWillDisappear and
			// the presenter no ViewWillAppear, as they would with UIKit.
			var owner = PresentedViewController != null ? this : PresentingViewController;
			if (owner != null && owner.PresentedViewController != null) {
				owner.PresentedViewController.PresentingViewController = null;
				owner.PresentedViewController = null;
			}
			if (completion != null)
				completion ();
		}

		public void DismissModalViewControllerAnimated (bool animated) { DismissViewController (animated, null); }
	}

	public class UINavigationController : UIViewController
	{
		readonly List<UIViewController> stack = new List<UIViewController> ();

		public UINavigationController () {}
		public UINavigationController (UIViewController root) { PushViewController (root, false); }

		public UINavigationBar NavigationBar { get; } = new UINavigationBar ();
		public UIViewController TopViewController { get { return stack.LastOrDefault (); } }
		public UIViewController[] ViewControllers { get { return stack.ToArray (); } }
		internal bool Visible;

		public void SetNavigationBarHidden (bool hidden, bool animated) { NavigationBar.Hidden = hidden; }

		public void PushViewController (UIViewController vc, bool animated)
		{
			stack.Add (vc);
			vc.ParentViewController = this;
			// The controller that was on top hears no ViewWillDisappear or ViewDidDisappear here,
			// unlike a real push.
			if (Visible)
				vc.Appear ();
		}

		public UIViewController PopViewControllerAnimated (bool animated)
		{
			if (stack.Count < 2)
				return null;
			var top = stack [stack.Count - 1];
			stack.RemoveAt (stack.Count - 1);
			top.ViewWillDisappear (animated);
			top.ViewDidDisappear (animated);
			if (Visible)
				TopViewController.Appear ();
			return top;
		}

		internal override void Appear ()
		{
			var v = View;
			Visible = true;
			if (TopViewController != null)
				TopViewController.Appear ();
		}
	}

	public class UITabBarController : UIViewController
	{
		UIViewController[] controllers = new UIViewController [0];
		int selected;
		bool visible;

		public UIViewController[] ViewControllers {
			get { return controllers; }
			set {
				controllers = value;
				foreach (var c in controllers)
					c.ParentViewController = this;
			}
		}

		public UIViewController SelectedViewController { get { return controllers.Length > selected ? controllers [selected] : null; } }

		public int SelectedIndex {
			get { return selected; }
			set {
				if (SelectedViewController is UINavigationController)
					((UINavigationController)SelectedViewController).Visible = false;
				selected = value;
				if (visible && SelectedViewController != null)
					SelectedViewController.Appear ();
			}
		}

		internal override void Appear ()
		{
			var v = View;
			visible = true;
			if (SelectedViewController != null)
				SelectedViewController.Appear ();
		}
	}

	public class UIButtonEventArgs : EventArgs
	{
		public UIButtonEventArgs (int buttonIndex) { ButtonIndex = buttonIndex; }
		public int ButtonIndex { get; private set; }
	}

	public class UIAlertView : UIView
	{
		/// <summary>The alerts and action sheets on the screen, the front-most last.</summary>
		public static readonly List<UIView> Open = new List<UIView> ();
		readonly List<string> buttons = new List<string> ();

		public UIAlertView () {}
		/// <summary>
		/// The delegate argument is ignored, so only the Clicked and Dismissed events report a
		/// button, unlike UIKit, which calls the delegate.
		/// </summary>
		public UIAlertView (string title, string message, object del, string cancelTitle, params string[] otherButtons)
		{
			Title = title;
			Message = message;
			if (cancelTitle != null)
				AddButton (cancelTitle);
			foreach (var b in otherButtons ?? new string [0])
				AddButton (b);
		}

		public string Title { get; set; }
		public string Message { get; set; }
		public int ButtonCount { get { return buttons.Count; } }
		public bool Visible { get { return Open.Contains (this); } }
		public event EventHandler<UIButtonEventArgs> Clicked;
		public event EventHandler<UIButtonEventArgs> Dismissed;

		public int AddButton (string title) { buttons.Add (title); return buttons.Count - 1; }
		public string ButtonTitle (int index) { return index >= 0 && index < buttons.Count ? buttons [index] : null; }
		public string[] ButtonTitles { get { return buttons.ToArray (); } }
		public virtual void Show () { if (!Open.Contains (this)) Open.Add (this); }

		public void DismissWithClickedButtonIndex (int index, bool animated)
		{
			Open.Remove (this);
			if (Dismissed != null)
				Dismissed (this, new UIButtonEventArgs (index));
		}

		/// <summary>The user touches a button: the alert reports it and goes.</summary>
		public void Click (int index)
		{
			Open.Remove (this);
			if (Clicked != null)
				Clicked (this, new UIButtonEventArgs (index));
			if (Dismissed != null)
				Dismissed (this, new UIButtonEventArgs (index));
		}
	}

	public class UIActionSheet : UIView
	{
		readonly List<string> buttons = new List<string> ();

		public UIActionSheet () {}
		public UIActionSheet (string title) { Title = title; }

		public string Title { get; set; }
		public int CancelButtonIndex { get; set; } = -1;
		public string[] ButtonTitles { get { return buttons.ToArray (); } }
		public event EventHandler<UIButtonEventArgs> Clicked;

		public int AddButton (string title) { buttons.Add (title); return buttons.Count - 1; }
		public string ButtonTitle (int index) { return index >= 0 && index < buttons.Count ? buttons [index] : null; }
		/// <summary>
		/// The view is ignored; the sheet only joins UIAlertView.Open.
		/// </summary>
		public void ShowInView (UIView view) { if (!UIAlertView.Open.Contains (this)) UIAlertView.Open.Add (this); }

		public void Click (int index)
		{
			UIAlertView.Open.Remove (this);
			if (Clicked != null)
				Clicked (this, new UIButtonEventArgs (index));
		}
	}

	public class UIWindow : UIView
	{
		UIViewController root;
		public UIWindow () {}
		public UIWindow (RectangleF frame) : base (frame) {}

		public UIViewController RootViewController {
			get { return root; }
			set {
				root = value;
				if (UIApplication.SharedApplication.KeyWindow == this)
					root.Appear ();
			}
		}

		public void MakeKeyAndVisible ()
		{
			UIApplication.SharedApplication.KeyWindow = this;
			if (root != null)
				root.Appear ();
		}
	}

	public class UIApplicationDelegate : NSObject
	{
		UIWindow window;
		public virtual bool FinishedLaunching (UIApplication application, NSDictionary launchOptions) { return true; }
		public virtual void OnActivated (UIApplication application) {}
		public virtual void OnResignActivation (UIApplication application) {}
		public virtual void DidEnterBackground (UIApplication application) {}
		public virtual void WillEnterForeground (UIApplication application) {}
		public virtual void WillTerminate (UIApplication application) {}
		public virtual UIWindow Window {
			get { return window ?? UIApplication.SharedApplication.KeyWindow; }
			set { window = value; }
		}
	}

	public class UIApplication : NSObject
	{
		public static readonly UIApplication SharedApplication = new UIApplication ();

		public UIApplicationDelegate Delegate { get; set; }
		public UIWindow KeyWindow { get; internal set; }

		/// <summary>The system would open the URL; the stand-in prints it.</summary>
		public bool OpenUrl (NSUrl url)
		{
			Console.WriteLine ("open url: " + url.AbsoluteString);
			return true;
		}

		/// <summary>Creates the delegate class registered under that name and lets it finish launching.</summary>
		public static UIApplicationDelegate Launch (string delegateClassName)
		{
			NSRunLoop.MakeCurrentThreadMain ();
			// The app's own folder, as the device gives it.
			Environment.GetFolderPath (Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
			var type = Nib.FindType (delegateClassName);
			var del = (UIApplicationDelegate)Activator.CreateInstance (type);
			SharedApplication.Delegate = del;
			del.FinishedLaunching (SharedApplication, new NSDictionary ());
			NSRunLoop.Pump ();
			return del;
		}

		/// <summary>Launches the app, then runs the main loop: the device console on standard input.</summary>
		public static void Main (string[] args, string principalClassName, string delegateClassName)
		{
			Launch (delegateClassName);
			new DeviceConsole (Console.In, Console.Out).Run ();
		}
	}
}
