/*
 * A UITableViewCell subclass with no behavior of its own; it only forwards construction arguments
 * to the base cell.
 */
using MonoTouch.UIKit;
using MonoTouch.Foundation;
namespace MonoTouch.Dialog
{
    public class AllSwipableCell2 : UITableViewCell
    {
        public AllSwipableCell2 (UITableViewCellStyle style, NSString reuseIdentifier) :base(style, reuseIdentifier)
        {
        }
       
    }
}
