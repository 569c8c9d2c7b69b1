/*
 * A table source holding the list of PurchasableItem given to its constructor; UIKit calls
 * RowSelected with the tapped row's section and row in indexPath.
 */
namespace CalreVik
{
    using System.Collections.Generic;
    using MonoTouch.CoreGraphics;
    using MonoTouch.Foundation;
    using MonoTouch.ObjCRuntime;
    using MonoTouch.UIKit;

    //Table source for show purchases
    public partial class PurchasesData : UITableViewSource
    {

        List<PurchasableItem> purchases;

        public PurchasesData(List<PurchasableItem> items)
        {
            purchases = items;
        }

        public override int RowsInSection(UITableView tableview, int section)
        {
            return purchases.Count;
        }

        public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
        {
            var purchaseCell = new CustomPurchasesCell();
            var cell = (UITableViewCell)purchaseCell.View;
            purchaseCell.Amount = purchases[indexPath.Row].ItemName;
            purchaseCell.Price = purchases[indexPath.Row].Value;
            return cell;
        }

        public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
        {
            AppDelegate.PurchaseProduct(purchases[indexPath.Row], true);
        }
    }

}
