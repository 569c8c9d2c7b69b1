/*
 * Declares one callback that receives a table index path and an integer type.
 */
using MonoTouch.UIKit;
using MonoTouch.Foundation;

namespace MonoTouch.Dialog {
	public interface IDidSwipe2 {
        void DidSwipe (NSIndexPath ip, int type);
    }
}
