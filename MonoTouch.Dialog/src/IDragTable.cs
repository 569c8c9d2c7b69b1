/*
 * Declares three callbacks that take a DragTableView and index paths: one takes a source and a
 * destination path, and one returns a bool.
 */
using MonoTouch.UIKit;
using MonoTouch.Foundation;
using MonoTouch.CoreGraphics;

namespace MonoTouch.Dialog
{
	public interface IDragTable
	{
	void DragWillMove(DragTableView tableView, NSIndexPath indexPath);
	void DragDidMove(DragTableView tableView, NSIndexPath fromIndexPath, NSIndexPath toIndexPath);
	bool DragCanMove (DragTableView tableView, NSIndexPath indexPath);
	}
}
