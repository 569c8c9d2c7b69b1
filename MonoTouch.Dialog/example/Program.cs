// Example of the MonoTouch.Dialog controls: shows a GlassPanel and an EditPanel in a view, touches
// a GlassPanel cell, types and returns in the EditPanel, and swipes SwipableCell2 rows of a
// DragTableView past 40% both ways and once under it, printing what each control reports.
using System;
using System.Drawing;
using System.Linq;
using MonoTouch.Dialog;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace MonoTouch.Dialog.Example
{
	// The table's consumer: hears the swipes of its cells.
	class SwipeConsumer : UIViewController, IDidSwipe2
	{
		public void DidSwipe (NSIndexPath ip, int type)
		{
			Console.WriteLine ("SwipableCell2 row " + ip.Row + " reports " + type);
		}
	}

	class Rows : UITableViewSource
	{
		public override int RowsInSection (UITableView tableview, int section) { return 3; }

		public override UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath)
		{
			var cell = new SwipableCell2 (UITableViewCellStyle.Default, new NSString ("row"));
			cell.TextLabel.Text = "row " + indexPath.Row;
			return cell;
		}
	}

	static class Program
	{
		static void Main ()
		{
			var view = new UIView (new RectangleF (0, 0, 320, 460));

			var glass = new GlassPanel (null, null);
			glass.Tapped += (sender, e) => Console.WriteLine ("GlassPanel reports " + e.ButtonId);
			glass.ShowInView (view, 0);
			var cell = All (glass).OfType<GlassPanelButton> ().First (b => b.btn_id == 5);
			Console.WriteLine ("touch GlassPanel cell 5");
			cell.Tap ();
			NSRunLoop.Advance (1);

			var edit = new EditPanel ("old", null, null);
			edit.Tapped += (sender, e) => Console.WriteLine ("EditPanel reports " + e.ButtonId + " with new_text \"" + edit.new_text + "\"");
			edit.ShowInView (view, 0);
			Console.WriteLine ("type \" text\" and Return in the EditPanel");
			All (edit).OfType<UITextView> ().First ().Type (" text\n");
			NSRunLoop.Advance (1);

			SwipableCell2.SwipeActions = true;
			var table = new DragTableView (new RectangleF (0, 0, 320, 460), UITableViewStyle.Plain);
			table.consumer = new SwipeConsumer ();
			table.Source = new Rows ();
			Swipe (table, 0, 200, 40);
			Swipe (table, 1, 40, 200);
			Swipe (table, 2, 100, 150);
			NSRunLoop.Advance (1);
		}

		static void Swipe (UITableView table, int row, float fromX, float toX)
		{
			var cell = table.CellAt (NSIndexPath.FromRowSection (row, 0));
			Console.WriteLine ("swipe row " + row + " by " + (int)((toX - fromX) * 100 / cell.Bounds.Width) + "%");
			cell.GestureRecognizers.OfType<UIPanGestureRecognizer> ().First ().Pan (new PointF (fromX, 22), new PointF (toX, 22));
		}

		static System.Collections.Generic.IEnumerable<UIView> All (UIView v)
		{
			yield return v;
			foreach (var s in v.Subviews)
				foreach (var x in All (s))
					yield return x;
		}
	}
}
