// The MonoTouch.Dialog types that the controls of this library and the app call: elements in
// sections under a root, shown by a DialogViewController as a table whose rows select the
// elements; the drag table the swipable cells live in; the pull-to-refresh header; drawing helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MonoTouch.CoreGraphics;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row of a dialog: GetCell builds its cell, and Selected is what DialogViewController's
	/// source calls when the row is touched, before it reloads the table.
	/// </summary>
	public class Element
	{
		public string Caption;
		/// <summary>
		/// Set by Section.Add; it stays null for an element that was never added to a section, and
		/// for the sections of a RootElement, whose Add does not set it.
		/// </summary>
		public Section Parent;

		public Element () {}
		public Element (string caption) { Caption = caption; }

		public virtual UITableViewCell GetCell (UITableView tv)
		{
			// Value1 style gives the cell a DetailTextLabel on the right, which BooleanElement
			// fills; a new cell is made on each call rather than dequeued by its "dialog"
			// identifier.
			var cell = new UITableViewCell (UITableViewCellStyle.Value1, "dialog");
			cell.TextLabel.Text = Caption;
			return cell;
		}

		public virtual void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path) {}
		public virtual void Deselected (DialogViewController dvc, UITableView tableView, NSIndexPath path) {}
	}

	public class StringElement : Element
	{
		public NSAction Tapped;

		public StringElement (string caption) : base (caption) {}
		public StringElement (string caption, NSAction tapped) : base (caption) { Tapped = tapped; }

		/// <summary>
		/// Tapped, if set, runs before the row is deselected, so the highlight fades after the
		/// action; RowSelected then reloads the whole table as well.
		/// </summary>
		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			if (Tapped != null)
				Tapped ();
			tableView.DeselectRow (path, true);
		}
	}

	public class StyledStringElement : StringElement
	{
		public StyledStringElement (string caption) : base (caption) {}
		public StyledStringElement (string caption, NSAction tapped) : base (caption, tapped) {}
	}

	public class BooleanElement : Element
	{
		bool val;
		public event EventHandler ValueChanged;

		public BooleanElement (string caption, bool value) : base (caption) { val = value; }

		/// <summary>
		/// ValueChanged fires only when the new value differs, so setting true over true raises
		/// nothing, and a flip from false to true raises it once.
		/// </summary>
		public bool Value {
			get { return val; }
			set {
				bool changed = val != value;
				val = value;
				if (changed && ValueChanged != null)
					ValueChanged (this, EventArgs.Empty);
			}
		}

		public override UITableViewCell GetCell (UITableView tv)
		{
			var cell = base.GetCell (tv);
			cell.DetailTextLabel.Text = val ? "on" : "off";
			return cell;
		}

		/// <summary>A touch on the row flips the switch.</summary>
		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			// Going through the property makes ValueChanged fire; the on/off text in the cell
			// changes only when RowSelected reloads the table.
			Value = !Value;
		}
	}

	/// <summary>
	/// Checked is kept per element; the rule of one checked row per section is kept only by
	/// Selected, so setting Checked by hand can leave several rows or none checked.
	/// </summary>
	public class RadioElement : StringElement
	{
		public bool Checked;

		public RadioElement (string caption) : base (caption) {}

		public override UITableViewCell GetCell (UITableView tv)
		{
			var cell = base.GetCell (tv);
			cell.Accessory = Checked ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
			return cell;
		}

		/// <summary>Checks this element and unchecks the others of its section.</summary>
		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			// An element outside any section is not checked by a touch, since Checked is set only
			// in this loop over the section's radio elements.
			if (Parent != null)
				foreach (var e in Parent.Elements.OfType<RadioElement> ())
					e.Checked = e == this;
			// The base call runs Tapped and deselects the row.
			base.Selected (dvc, tableView, path);
		}
	}

	/// <summary>
	/// Its Caption is what the source shows as the section header; Add makes each element's Parent
	/// point back to this section.
	/// </summary>
	public class Section : Element, IEnumerable
	{
		public readonly List<Element> Elements = new List<Element> ();

		public Section () {}
		public Section (string caption) : base (caption) {}

		public void Add (Element element)
		{
			// A null element is skipped, so Count counts only real elements; adding the same
			// element twice lists it twice.
			if (element == null)
				return;
			element.Parent = this;
			Elements.Add (element);
		}

		public void Add (IEnumerable<Element> elements)
		{
			foreach (var e in elements)
				Add (e);
		}

		public Element this [int index] { get { return Elements [index]; } }
		public int Count { get { return Elements.Count; } }
		/// <summary>
		/// IEnumerable together with an Add method lets callers fill a section with a collection
		/// initializer, e.g. new Section ("x") { a, b }.
		/// </summary>
		public IEnumerator GetEnumerator () { return Elements.GetEnumerator (); }
	}

	public class RootElement : Element, IEnumerable
	{
		public readonly List<Section> Sections = new List<Section> ();

		public RootElement (string caption) : base (caption) {}

		public void Add (Section section)
		{
			// A null section is ignored, and an added section is given no Parent.
			if (section != null)
				Sections.Add (section);
		}

		public void Add (IEnumerable<Section> sections)
		{
			foreach (var s in sections)
				Add (s);
		}

		public Section this [int index] { get { return Sections [index]; } }
		public int Count { get { return Sections.Count; } }
		public IEnumerator GetEnumerator () { return Sections.GetEnumerator (); }

		/// <summary>A nested root opens its own dialog on the navigation stack.</summary>
		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			// Outside a navigation controller the touch does nothing; each touch pushes a new
			// DialogViewController over this same root.
			var nav = dvc.NavigationController;
			if (nav != null)
				nav.PushViewController (new DialogViewController (this), true);
		}
	}

	/// <summary>
	/// Rows are read from the root's sections at each query of the table, so changes to the root
	/// show after the next ReloadData.
	/// </summary>
	public class DialogViewController : UIViewController
	{
		RootElement root;
		UITableView tableView;
		readonly UITableViewStyle style;

		public DialogViewController (RootElement root) : this (UITableViewStyle.Grouped, root) {}

		public DialogViewController (UITableViewStyle style, RootElement root)
		{
			this.style = style;
			// Set through the property so Title takes the root's caption; the table does not exist
			// yet, so nothing is reloaded here.
			Root = root;
		}

		public bool Autorotate { get; set; }

		public RootElement Root {
			get { return root; }
			set {
				root = value;
				if (value != null)
					Title = value.Caption;
				// tableView is null until ViewDidLoad, so a root set before the view loads is read
				// only when the table first asks its source.
				if (tableView != null)
					tableView.ReloadData ();
			}
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			tableView = new UITableView (UIScreen.MainScreen.Bounds, style) { Source = new Source (this) };
			View.AddSubview (tableView);
		}

		class Source : UITableViewSource
		{
			readonly DialogViewController dvc;
			public Source (DialogViewController dvc) { this.dvc = dvc; }

			Section SectionAt (int s) { return dvc.root.Sections [s]; }

			/// <summary>
			/// With no root the table reports zero sections, so the other queries, which index
			/// root.Sections, are not reached.
			/// </summary>
			public override int NumberOfSections (UITableView tableView) { return dvc.root == null ? 0 : dvc.root.Count; }
			public override int RowsInSection (UITableView tableview, int section) { return SectionAt (section).Count; }
			public override string TitleForHeader (UITableView tableView, int section) { return SectionAt (section).Caption; }
			/// <summary>
			/// The element builds the cell; the Element classes here make a new one on every call.
			/// </summary>
			public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath) { return SectionAt (indexPath.Section) [indexPath.Row].GetCell (tableView); }

			public override void RowSelected (UITableView tableView, NSIndexPath indexPath)
			{
				SectionAt (indexPath.Section) [indexPath.Row].Selected (dvc, tableView, indexPath);
				// Reloading after each selection redraws all cells from element state, e.g. a
				// BooleanElement's new on/off text or the checkmark a RadioElement moved.
				tableView.ReloadData ();
			}
		}
	}

	/// <summary>The table that swipable and draggable cells live in; consumer hears what its cells report.</summary>
	public class DragTableView : UITableView
	{
		public object consumer;

		public DragTableView (RectangleF frame, UITableViewStyle style) : base (frame, style) {}
	}

	/// <summary>The header shown above a table while it is pulled down.</summary>
	public class RefreshTableHeaderView : UIView
	{
		public RefreshTableHeaderView (RectangleF rect) : base (rect)
		{
			CreateViews ();
		}

		/// <summary>
		/// Called from the base constructor, so an override runs after the subclass's field
		/// initializers but before its constructor body.
		/// </summary>
		public virtual void CreateViews () {}

		/// <summary>How far the table is pulled: posn is the content offset, negative while pulled.</summary>
		public virtual void ScrollLocation (float posn, bool over) {}

		/// <summary>The drag ends: triggered when it was pulled far enough to refresh.</summary>
		public virtual void end_drag (bool triggered, bool animated) {}
	}

	public static class GraphicsUtil
	{
		public static CGPath MakeRoundedRectPath (RectangleF rect, float radius)
		{
			var path = new CGPath ();
			path.AddRect (rect);
			return path;
		}

		public static void FillRoundedRect (CGContext ctx, RectangleF rect, float radius)
		{
			ctx.AddPath (MakeRoundedRectPath (rect, radius));
			ctx.FillRect (rect);
		}
	}
}
