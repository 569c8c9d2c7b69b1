/*
 * Tests the dialog controls. Glass and edit panels report a button id through Tapped, swipable
 * cells report a swipe direction to a DragTableView consumer, and the pull header scales as it is
 * dragged. The test class is that consumer itself, so DidSwipe and the Tapped handlers all append
 * to reports, which each test compares at its end. Touch shows a control in a 320 by 460 view,
 * picks a button anywhere in its view tree and advances the run loop so the animations finish.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MonoTouch.Dialog;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using Xunit;

namespace CalreVik.Tests
{
	// The controls of the MonoTouch.Dialog library.
	public class DialogTests : UIViewController, IDidSwipe2
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so this list starts empty each time.
		/// </summary>
		readonly List<int> reports = new List<int>();

		public void DidSwipe(NSIndexPath ip, int type) { reports.Add(type); }

		static IEnumerable<UIView> All(UIView v)
		{
			// The walk is depth first, with each view before its subviews, so First in Touch takes
			// the outermost matching button.
			return new[] { v }.Concat(v.Subviews.SelectMany(All));
		}

		// Shows a control in a fresh view, touches the button that pick chooses, lets the animations end.
		void Touch(UIView control, System.Action<UIView> show, System.Func<UIButton, bool> pick)
		{
			show(new UIView(new RectangleF(0, 0, 320, 460)));
			All(control).OfType<UIButton>().First(pick).Tap();
			NSRunLoop.Advance(1);
		}

		[Fact]
		public void GlassPanelReportsTheTouchedCellOrZeroForTheBackdrop()
		{
			foreach (int id in new[] { 9, 0 })
			{
				var glass = new GlassPanel(null, null);
				glass.Tapped += (sender, e) => reports.Add(e.ButtonId);
				// Id 0 picks the first button that is not a GlassPanelButton, which is the
				// backdrop. Any other id picks the cell button with that btn_id.
				Touch(glass, v => glass.ShowInView(v, 0), b => id == 0 ? !(b is GlassPanelButton) : b is GlassPanelButton && ((GlassPanelButton)b).btn_id == id);
			}
			Assert.Equal(new[] { 9, 0 }, reports);
		}

		[Fact]
		public void EditPanelReportsReturnWithTheNewTextOrZeroForTheBackdrop()
		{
			var edit = new EditPanel("old", null, null);
			edit.Tapped += (sender, e) => reports.Add(e.ButtonId);
			edit.ShowInView(new UIView(new RectangleF(0, 0, 320, 460)), 0);
			// The newline acts as return: it reports -1 and is not kept, so the text becomes old
			// text.
			All(edit).OfType<UITextView>().First().Type(" text\n");
			NSRunLoop.Advance(1);
			Assert.Equal("old text", edit.new_text);

			var backdrop = new EditPanel("old", null, null);
			backdrop.Tapped += (sender, e) => reports.Add(e.ButtonId);
			// With a pick that accepts everything, the first button in walk order is the backdrop,
			// which reports 0.
			Touch(backdrop, v => backdrop.ShowInView(v, 0), b => true);
			Assert.Equal(new[] { -1, 0 }, reports);
		}

		// Rows laid out 44 points apart; with SwipeAll the first row is a plain cell.
		class Rows : UITableViewSource
		{
			public bool SwipeAll;
			public override int RowsInSection(UITableView tableview, int section) { return 3; }
			public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
			{
				var cell = SwipeAll && indexPath.Row == 0 ? new UITableViewCell() : new SwipableCell2(UITableViewCellStyle.Default, new NSString("row")) { SwipeAll = SwipeAll };
				cell.Frame = new RectangleF(0, indexPath.Row * 44, 320, 44);
				return cell;
			}
		}

		[Fact]
		public void ASwipePastFortyPercentReportsItsDirection()
		{
			SwipableCell2.SwipeActions = true;
			var table = new DragTableView(new RectangleF(0, 0, 320, 460), UITableViewStyle.Plain) { consumer = this, Source = new Rows() };
			// On a 320 point row, 40 percent is 128 points. Going from 200 to 40 moves 160 left
			// and reports 3. Going from 40 to 200 moves 160 right and reports 1. Going from 100 to
			// 150 moves only 50 and reports nothing.
			var swipes = new[] { new[] { 200f, 40f }, new[] { 40f, 200f }, new[] { 100f, 150f } };
			for (int row = 0; row < 3; row++)
				table.CellAt(NSIndexPath.FromRowSection(row, 0)).GestureRecognizers.OfType<UIPanGestureRecognizer>().First()
					.Pan(new PointF(swipes[row][0], 22), new PointF(swipes[row][1], 22));
			NSRunLoop.Advance(1);

			Assert.Equal(new[] { 3, 1 }, reports);
		}

		[Fact]
		public void WithSwipeAllTheBandSpansFromTheFirstVisibleRowPastPlainCells()
		{
			SwipableCell2.SwipeActions = true;
			var table = new DragTableView(new RectangleF(0, 0, 320, 460), UITableViewStyle.Plain) { consumer = this, Source = new Rows { SwipeAll = true } };
			table.CellAt(NSIndexPath.FromRowSection(2, 0)).GestureRecognizers.OfType<UIPanGestureRecognizer>().First()
				.Pan(new PointF(100, 22), new PointF(150, 22));
			NSRunLoop.Advance(1);

			var band = table.Subviews.Single(v => !(v is UITableViewCell)).Frame;
			Assert.Equal(0, band.Y);
			// Three rows of 44 points give 132, so the band starts at the plain row 0 and ends
			// below row 2.
			Assert.Equal(132, band.Height);
		}

		[Fact]
		public void ATapStartsAndEndsInPlaceEditAndThePullHeaderScales()
		{
			SwipableCell2.SwipeActions = true;
			var cell = new SwipableCell2(UITableViewCellStyle.Default, new NSString("row")) { InplaceEdit = true };
			var tap = cell.GestureRecognizers.OfType<UITapGestureRecognizer>().First();
			tap.Tap();
			Assert.Same(cell, SwipableCell2.inplace_editing_cell());
			tap.Tap();
			Assert.False(SwipableCell2.inplace_editing());

			var header = new RefreshTableHeaderView2(new RectangleF(0, -60, 320, 60));
			// The header is 60 tall, so a 30 point pull scales its first subview by 30/60 = 0.5.
			// After end_drag, a smaller pull still leaves full scale.
			header.ScrollLocation(-30, false);
			Assert.Equal(0.5f, header.Subviews[0].Layer.Transform.m11);
			header.end_drag(true, false);
			header.ScrollLocation(-10, false);
			Assert.Equal(1f, header.Subviews[0].Layer.Transform.m11);
		}
	}
}
