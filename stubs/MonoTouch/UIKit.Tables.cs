// Stand-in for the iOS host: MonoTouch.UIKit tables. A table asks its source for sections, rows
// and cells whenever the console shows or touches it. Not the real platform.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MonoTouch.Foundation;

namespace MonoTouch.UIKit
{
	/// <summary>
	/// Imitates UIKit tables: a table builds each cell on demand from its UITableViewSource, keeps
	/// it per index path until ReloadData, and SelectRow records the selection and passes it to the
	/// source.
	/// </summary>
	public enum UITableViewStyle { Plain, Grouped }
	public enum UITableViewCellStyle { Default, Value1, Value2, Subtitle }
	public enum UITableViewScrollPosition { None, Top, Middle, Bottom }
	public enum UITableViewCellAccessory { None, DisclosureIndicator, DetailDisclosureButton, Checkmark }

	public class UITableViewCell : UIView
	{
		public UITableViewCell () : this (UITableViewCellStyle.Default, (string)null) {}
		public UITableViewCell (IntPtr handle) : this () {}
		public UITableViewCell (UITableViewCellStyle style, NSString reuseIdentifier) : this (style, (string)reuseIdentifier) {}
		public UITableViewCell (UITableViewCellStyle style, string reuseIdentifier) : base (new RectangleF (0, 0, 320, 44))
		{
			ReuseIdentifier = reuseIdentifier;
			ContentView = new UIView (Bounds);
			AddSubview (ContentView);
			TextLabel = new UILabel ();
			if (style != UITableViewCellStyle.Default)
				DetailTextLabel = new UILabel ();
			ImageView = new UIImageView ();
		}

		public string ReuseIdentifier { get; private set; }
		public UIView ContentView { get; private set; }
		public UILabel TextLabel { get; private set; }
		public UILabel DetailTextLabel { get; private set; }
		public UIImageView ImageView { get; private set; }
		public UITableViewCellAccessory Accessory { get; set; }
		public virtual void SetHighlighted (bool highlighted, bool animated) {}
	}

	public abstract class UITableViewSource : NSObject
	{
		protected UITableViewSource () {}
		protected UITableViewSource (IntPtr handle) : base (handle) {}

		public virtual int NumberOfSections (UITableView tableView) { return 1; }
		public abstract int RowsInSection (UITableView tableview, int section);
		public abstract UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath);
		public virtual string TitleForHeader (UITableView tableView, int section) { return null; }
		public virtual string[] SectionIndexTitles (UITableView tableView) { return null; }
		public virtual void RowSelected (UITableView tableView, NSIndexPath indexPath) {}
	}

	public class UITableView : UIScrollView
	{
		readonly Dictionary<NSIndexPath, UITableViewCell> cells = new Dictionary<NSIndexPath, UITableViewCell> ();

		public UITableView () {}
		public UITableView (IntPtr handle) {}
		public UITableView (RectangleF frame) : base (frame) {}
		public UITableView (RectangleF frame, UITableViewStyle style) : base (frame) { Style = style; }

		public UITableViewStyle Style { get; private set; }
		public UITableViewSource Source { get; set; }
		public NSIndexPath IndexPathForSelectedRow { get; private set; }
		public UIView TableHeaderView { get; set; }

		/// <summary>Forgets the cells it had; the source is asked again.</summary>
		public void ReloadData ()
		{
			foreach (var c in cells.Values)
				c.RemoveFromSuperview ();
			cells.Clear ();
		}

		/// <summary>
		/// Unlike UIKit, which gives null for a row that is not on screen, this stub asks the
		/// source for any row in range and keeps that cell.
		/// </summary>
		public UITableViewCell CellAt (NSIndexPath ip)
		{
			UITableViewCell cell;
			if (cells.TryGetValue (ip, out cell))
				return cell;
			if (Source == null || ip.Section >= Source.NumberOfSections (this) || ip.Row >= Source.RowsInSection (this, ip.Section))
				return null;
			cell = Source.GetCell (this, ip);
			cells [ip] = cell;
			AddSubview (cell);
			return cell;
		}

		/// <summary>
		/// This stub builds and lists a cell for every row; UIKit lists only those on screen.
		/// </summary>
		public UITableViewCell[] VisibleCells {
			get {
				if (Source == null)
					return new UITableViewCell [0];
				var list = new List<UITableViewCell> ();
				for (int s = 0; s < Source.NumberOfSections (this); s++)
					for (int r = 0; r < Source.RowsInSection (this, s); r++)
						list.Add (CellAt (NSIndexPath.FromRowSection (r, s)));
				return list.ToArray ();
			}
		}

		public NSIndexPath IndexPathForCell (UITableViewCell cell)
		{
			return cells.Where (kv => kv.Value == cell).Select (kv => kv.Key).FirstOrDefault ();
		}

		/// <summary>The user touches a row.</summary>
		public void SelectRow (NSIndexPath ip)
		{
			IndexPathForSelectedRow = ip;
			if (Source != null)
				Source.RowSelected (this, ip);
		}

		public void DeselectRow (NSIndexPath ip, bool animated) { IndexPathForSelectedRow = null; }
		public void ScrollToRow (NSIndexPath ip, UITableViewScrollPosition position, bool animated) {}
	}
}
