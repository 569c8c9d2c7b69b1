/*
 * Table cell that, before a move, blanks its text, detail text and image and hides its attached
 * customView.
 */
using MonoTouch.UIKit;
using MonoTouch.Foundation;

namespace MonoTouch.Dialog {
	public class DragCell : UITableViewCell {
		public UIView customView;

		public DragCell (UITableViewCellStyle style, NSString reuseIdentifier) : base (style, reuseIdentifier)
		{
		}

		public virtual void PrepareForMove() {
			if (TextLabel != null) {
				TextLabel.Text = "";
			}
			if (DetailTextLabel != null) {  
				DetailTextLabel.Text = "";
			} 
			if (ImageView != null) { 
				ImageView.Image = null;
			}		
			if (customView != null) {
				// The view is hidden rather than removed, so it stays attached to the cell.
				customView.Hidden = true;
			}
		}
	}
}
