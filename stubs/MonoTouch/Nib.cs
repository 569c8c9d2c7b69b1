// Stand-in for the iOS host: nib loading. A controller made with a nib name, or registered under a
// name with a .xib of that name beside the app, gets its view from that file: plain Interface
// Builder XML (objects, subviews, customClass, button state titles, label texts, and the outlet
// connections of the file's owner). Not the real platform.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MonoTouch.Foundation;

namespace MonoTouch.UIKit
{
	public static class Nib
	{
		public static Type FindType (string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type[] types;
				try { types = asm.GetTypes (); } catch (ReflectionTypeLoadException e) { types = e.Types.Where (t => t != null).ToArray (); }
				foreach (var t in types) {
					var reg = t.GetCustomAttribute<RegisterAttribute> (false);
					if ((reg != null && reg.Name == name) || t.Name == name)
						return t;
				}
			}
			return null;
		}

		static string NameOf (UIViewController owner)
		{
			if (owner.NibName != null)
				return owner.NibName;
			for (var t = owner.GetType (); t != typeof (UIViewController); t = t.BaseType) {
				var reg = t.GetCustomAttribute<RegisterAttribute> (false);
				var name = reg != null && reg.Name != null ? reg.Name : t.Name;
				if (File.Exists (Path.Combine (AppContext.BaseDirectory, name + ".xib")))
					return name;
			}
			return null;
		}

		/// <summary>Loads the controller's nib, sets its outlets and returns its view; null without a nib.</summary>
		internal static UIView Load (UIViewController owner)
		{
			var name = NameOf (owner);
			var path = name == null ? null : Path.Combine (AppContext.BaseDirectory, name + ".xib");
			if (path == null || !File.Exists (path))
				return null;
			var doc = XDocument.Load (path);
			var objects = doc.Root.Element ("objects") ?? doc.Root;
			var ids = new System.Collections.Generic.Dictionary<string, UIView> ();
			UIView first = null;
			foreach (var e in objects.Elements ().Where (e => e.Name.LocalName != "placeholder")) {
				var v = Build (e, ids);
				if (first == null)
					first = v;
			}
			UIView root = first;
			var ownerEl = objects.Elements ("placeholder").FirstOrDefault (p => (string)p.Attribute ("placeholderIdentifier") == "IBFilesOwner");
			if (ownerEl != null && ownerEl.Element ("connections") != null)
				foreach (var o in ownerEl.Element ("connections").Elements ("outlet")) {
					string prop = (string)o.Attribute ("property");
					UIView target;
					if (!ids.TryGetValue ((string)o.Attribute ("destination"), out target))
						continue;
					if (prop == "view")
						root = target;
					else {
						SetOutlet (owner, prop, target);
						owner.Outlets [prop] = target;
					}
				}
			return root;
		}

		static void SetOutlet (object owner, string name, object value)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = owner.GetType (); t != null; t = t.BaseType) {
				var p = t.GetProperty (name, all);
				if (p != null && p.SetMethod != null) {
					p.SetValue (owner, value);
					return;
				}
				var f = t.GetField (name, all);
				if (f != null) {
					f.SetValue (owner, value);
					return;
				}
			}
		}

		static UIView Build (XElement e, System.Collections.Generic.Dictionary<string, UIView> ids)
		{
			UIView v;
			var custom = (string)e.Attribute ("customClass");
			var type = custom != null ? FindType (custom) : null;
			if (type != null)
				v = (UIView)(type.GetConstructor (Type.EmptyTypes) != null ? Activator.CreateInstance (type) : Activator.CreateInstance (type, IntPtr.Zero));
			else {
				switch (e.Name.LocalName) {
				case "button": v = new UIButton (); break;
				case "label": v = new UILabel (); break;
				case "textField": v = new UITextField (); break;
				case "textView": v = new UITextView (); break;
				case "imageView": v = new UIImageView (); break;
				case "tableView": v = new UITableView (); break;
				case "tableViewCell": v = new UITableViewCell (); break;
				case "searchBar": v = new UISearchBar (); break;
				case "scrollView": v = new UIScrollView (); break;
				case "switch": v = new UISwitch (); break;
				case "activityIndicatorView": v = new UIActivityIndicatorView (); break;
				default: v = new UIView (); break;
				}
			}
			var rect = e.Elements ("rect").FirstOrDefault (r => (string)r.Attribute ("key") == "frame");
			if (rect != null)
				v.Frame = new System.Drawing.RectangleF ((float)rect.Attribute ("x"), (float)rect.Attribute ("y"), (float)rect.Attribute ("width"), (float)rect.Attribute ("height"));
			v.Hidden = (string)e.Attribute ("hidden") == "YES";
			v.UserInteractionEnabled = (string)e.Attribute ("userInteractionEnabled") != "NO";
			string text = (string)e.Attribute ("text");
			if (v is UILabel) ((UILabel)v).Text = text;
			if (v is UITextField) { ((UITextField)v).Text = text ?? ""; ((UITextField)v).Placeholder = (string)e.Attribute ("placeholder"); }
			if (v is UITextView) ((UITextView)v).Text = text ?? "";
			if (v is UIImageView && e.Attribute ("image") != null) ((UIImageView)v).Image = UIImage.FromFile ((string)e.Attribute ("image"));
			if (v is UIControl && (string)e.Attribute ("enabled") == "NO") ((UIControl)v).Enabled = false;
			if (v is UIButton)
				foreach (var s in e.Elements ("state"))
					((UIButton)v).SetTitle ((string)s.Attribute ("title"), (string)s.Attribute ("key") == "normal" ? UIControlState.Normal : UIControlState.Highlighted);
			var id = (string)e.Attribute ("id");
			if (id != null)
				ids [id] = v;
			var subs = e.Element ("subviews");
			if (subs != null)
				foreach (var c in subs.Elements ())
					(v is UITableViewCell ? ((UITableViewCell)v).ContentView : v).AddSubview (Build (c, ids));
			return v;
		}
	}
}
