// Stand-in for the iOS host: the device console through which a user runs the app here. It reads
// commands (screen, tab, tap, type, row, hold, wait, back, send, cancel, quit) and prints the
// visible screen after each one. Not the real platform.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MonoTouch.Foundation;
using MonoTouch.MessageUI;

namespace MonoTouch.UIKit
{
	public class DeviceConsole
	{
		readonly TextReader input;
		readonly TextWriter output;

		public DeviceConsole (TextReader input, TextWriter output) { this.input = input; this.output = output; }

		public void Run ()
		{
			output.WriteLine (Screen ());
			string line;
			while ((line = input.ReadLine ()) != null) {
				line = line.Trim ();
				if (line == "quit")
					break;
				if (line.Length == 0)
					continue;
				string said;
				try {
					said = Execute (line);
				} catch (Exception e) {
					said = "error: " + e;
				}
				NSRunLoop.Pump (300);
				if (said != null)
					output.WriteLine (said);
				output.WriteLine (Screen ());
			}
		}

		static UIViewController Root { get { var w = UIApplication.SharedApplication.KeyWindow; return w == null ? null : w.RootViewController; } }

		public static UIViewController Front ()
		{
			var vc = Root;
			while (vc != null) {
				if (vc.PresentedViewController != null && !(vc.PresentedViewController.IsViewLoaded && vc.PresentedViewController.View.Hidden))
					vc = vc.PresentedViewController;
				else if (vc is UITabBarController && ((UITabBarController)vc).SelectedViewController != null)
					vc = ((UITabBarController)vc).SelectedViewController;
				else if (vc is UINavigationController && ((UINavigationController)vc).TopViewController != null)
					vc = ((UINavigationController)vc).TopViewController;
				else
					return vc;
			}
			return null;
		}

		/// <summary>Runs one console command; returns what it has to say, if anything.</summary>
		public string Execute (string line)
		{
			var parts = line.Split (new[] { ' ' }, 2);
			string cmd = parts [0], rest = parts.Length > 1 ? parts [1].Trim () : "";
			var front = Front ();
			switch (cmd) {
			case "screen":
				return null;
			case "tab":
				var tab = Root as UITabBarController;
				if (tab == null)
					return "no tab bar";
				tab.SelectedIndex = int.Parse (rest);
				return null;
			case "tap":
				return Tap (rest);
			case "type": {
				var p = rest.Split (new[] { ' ' }, 2);
				string text = p.Length > 1 ? p [1].Replace ("\\n", "\n") : "";
				var v = FindView (front, p [0]);
				if (v is UITextField) ((UITextField)v).Type (text);
				else if (v is UITextView) ((UITextView)v).Type (text);
				else if (v is UISearchBar) ((UISearchBar)v).Type (text);
				else return "no text field " + p [0];
				return null;
			}
			case "row": {
				var p = rest.Split (' ');
				var table = Tables (front.View).FirstOrDefault ();
				if (table == null)
					return "no table";
				table.SelectRow (NSIndexPath.FromRowSection (int.Parse (p [1]), int.Parse (p [0])));
				return null;
			}
			case "hold": {
				int i = rest.LastIndexOf (' ');
				var c = FindView (front, rest.Substring (0, i)) as UIControl;
				if (c == null)
					return "no control " + rest.Substring (0, i);
				c.PressDown ();
				NSRunLoop.Advance (double.Parse (rest.Substring (i + 1), CultureInfo.InvariantCulture));
				c.PressUp ();
				return null;
			}
			case "wait":
				NSRunLoop.Advance (double.Parse (rest, CultureInfo.InvariantCulture));
				return null;
			case "back":
				if (front.NavigationController != null && front.NavigationController.ViewControllers.Length > 1)
					front.NavigationController.PopViewControllerAnimated (true);
				else if (front.PresentingViewController != null)
					front.DismissViewController (true, null);
				return null;
			case "send":
			case "cancel":
				var composer = front as IComposer;
				if (composer == null)
					return "no composer open";
				composer.Finish (cmd == "send");
				return null;
			default:
				return "unknown command: " + cmd;
			}
		}

		string Tap (string name)
		{
			for (int i = UIAlertView.Open.Count - 1; i >= 0; i--) {
				var alert = UIAlertView.Open [i] as UIAlertView;
				var sheet = UIAlertView.Open [i] as UIActionSheet;
				var titles = alert != null ? alert.ButtonTitles : sheet.ButtonTitles;
				int index = Array.IndexOf (titles, name);
				if (index < 0)
					continue;
				if (alert != null) alert.Click (index); else sheet.Click (index);
				return null;
			}
			var front = Front ();
			foreach (var item in new[] { front.NavigationItem.RightBarButtonItem, front.NavigationItem.LeftBarButtonItem })
				if (item != null && item.Title == name) {
					item.Click ();
					return null;
				}
			var view = FindView (front, name);
			if (view is UISwitch) {
				((UISwitch)view).Flip ();
				return null;
			}
			if (view is UIControl) {
				((UIControl)view).Tap ();
				return null;
			}
			foreach (var table in Tables (front.View))
				foreach (var cell in table.VisibleCells)
					if (CellText (cell) == name || (cell.TextLabel != null && cell.TextLabel.Text == name)) {
						table.SelectRow (table.IndexPathForCell (cell));
						return null;
					}
			return "nothing to tap named " + name;
		}

		static UIView FindView (UIViewController vc, string name)
		{
			UIView v;
			if (vc.Outlets.TryGetValue (name, out v))
				return v;
			return All (vc.View).FirstOrDefault (x => x is UIButton && ((UIButton)x).Title (UIControlState.Normal) == name && !x.Hidden)
				?? All (vc.View).FirstOrDefault (x => x is UISearchBar);
		}

		static IEnumerable<UIView> All (UIView v)
		{
			yield return v;
			if (v is UITableView)
				yield break;
			foreach (var s in v.Subviews)
				foreach (var x in All (s))
					yield return x;
		}

		static IEnumerable<UITableView> Tables (UIView v) { return All (v).OfType<UITableView> ().Where (t => !t.Hidden); }

		static string CellText (UITableViewCell cell)
		{
			var texts = new List<string> ();
			if (!string.IsNullOrEmpty (cell.TextLabel.Text))
				texts.Add (cell.TextLabel.Text);
			if (cell.DetailTextLabel != null && !string.IsNullOrEmpty (cell.DetailTextLabel.Text))
				texts.Add (cell.DetailTextLabel.Text);
			foreach (var l in All (cell.ContentView).OfType<UILabel> ())
				if (!string.IsNullOrEmpty (l.Text) && !l.Hidden)
					texts.Add (l.Text);
			return string.Join (" | ", texts);
		}

		static string Describe (UIView v)
		{
			string s = v.GetType ().Name;
			if (v is UIButton) s += " \"" + ((UIButton)v).Title (UIControlState.Normal) + "\"";
			if (v is UILabel) s += " \"" + ((UILabel)v).Text + "\"";
			if (v is UITextField) s += " \"" + ((UITextField)v).Text + "\"" + (((UITextField)v).Placeholder != null ? " (" + ((UITextField)v).Placeholder + ")" : "");
			if (v is UITextView) s += " \"" + ((UITextView)v).Text + "\"";
			if (v is UISearchBar) s += " \"" + ((UISearchBar)v).Text + "\"";
			if (v is UISwitch) s += ((UISwitch)v).On ? " on" : " off";
			if (v is UIImageView && ((UIImageView)v).Image != null) s += " " + ((UIImageView)v).Image;
			if (v is UIControl && !((UIControl)v).Enabled) s += " [disabled]";
			if (!v.UserInteractionEnabled) s += " [locked]";
			if (v.Hidden) s += " [hidden]";
			return s;
		}

		/// <summary>The visible screen as text.</summary>
		public static string Screen ()
		{
			var w = new StringWriter ();
			var tab = Root as UITabBarController;
			if (tab != null)
				w.WriteLine ("tabs: " + string.Join (" | ", tab.ViewControllers.Select ((c, i) => i + " " + TabTitle (c) + (i == tab.SelectedIndex ? "*" : ""))));
			var front = Front ();
			if (front == null)
				return w + "(no screen)";
			w.WriteLine ("== " + front.GetType ().Name + (front.Title != null ? " \"" + front.Title + "\"" : ""));
			foreach (var item in new[] { front.NavigationItem.LeftBarButtonItem, front.NavigationItem.RightBarButtonItem })
				if (item != null)
					w.WriteLine ("  bar button \"" + item.Title + "\"" + (item.Enabled ? "" : " [disabled]"));
			foreach (var o in front.Outlets.OrderBy (o => o.Key))
				w.WriteLine ("  " + o.Key + ": " + Describe (o.Value));
			foreach (var v in All (front.View).Where (v => v is UIControl && !front.Outlets.ContainsValue (v) && !v.Hidden && v.Superview != null))
				w.WriteLine ("  " + Describe (v));
			foreach (var table in Tables (front.View)) {
				var src = table.Source;
				if (src == null)
					continue;
				for (int s = 0; s < src.NumberOfSections (table); s++) {
					w.WriteLine ("  section " + s + (src.TitleForHeader (table, s) != null ? " \"" + src.TitleForHeader (table, s) + "\"" : ""));
					for (int r = 0; r < src.RowsInSection (table, s); r++) {
						var cell = table.CellAt (NSIndexPath.FromRowSection (r, s));
						w.WriteLine ("    row " + r + ": " + CellText (cell) + (cell.Accessory == UITableViewCellAccessory.Checkmark ? " [x]" : ""));
					}
				}
			}
			var composer = front as IComposer;
			if (composer != null)
				w.WriteLine ("  composer: " + composer.Describe () + " (send / cancel)");
			foreach (var a in UIAlertView.Open) {
				if (a is UIAlertView)
					w.WriteLine ("  alert \"" + ((UIAlertView)a).Title + "\" " + ((UIAlertView)a).Message + " [" + string.Join (" | ", ((UIAlertView)a).ButtonTitles) + "]");
				else
					w.WriteLine ("  action sheet \"" + ((UIActionSheet)a).Title + "\" [" + string.Join (" | ", ((UIActionSheet)a).ButtonTitles) + "]");
			}
			return w.ToString ().TrimEnd ();
		}

		static string TabTitle (UIViewController c)
		{
			if (c.TabBarItem != null && c.TabBarItem.Title != null)
				return c.TabBarItem.Title;
			var nav = c as UINavigationController;
			var inner = nav != null && nav.ViewControllers.Length > 0 ? nav.ViewControllers [0] : c;
			return inner.Title ?? inner.GetType ().Name;
		}
	}
}
