/*
 * A view controller registered with the Objective-C runtime, holding a PurchasesData table source,
 * a table outlet and an activity indicator outlet. RecivedPurchases and LoadData both take a list
 * of PurchasableItem. RecivedPurchases has the RecivedPurchasesHandler signature, so it can be
 * subscribed to HttpRequestSender.RecivedPurchases.
 */
namespace CalreVik
{
    using System;
    using System.Collections.Generic;
    using System.Timers;
    using MonoTouch.Foundation;
    using MonoTouch.UIKit;

    /*
     * View for purchase content
     * Recive Data from purchase manager
     */
    [Register("PurchaseCreditsViewController")]
    public class PurchaseCreditsViewController : UIViewController
    {
        private PurchasesData purchaseData;

        public PurchaseCreditsViewController()
        {
        }

        public override void DidReceiveMemoryWarning()
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            Title = "Купить монеты";
            CreateEmptyPurchaseProperty();
            if (Settings.Purchase(1, () => RecivedPurchases(Settings.CurrentPurchases)))
                RecivedPurchases(Settings.CurrentPurchases);
        }

        /*
        * Action when we recive purchases from store
        */
        void RecivedPurchases(List<PurchasableItem> items)
        {
            LoadData(items);
            activityIndicator.StopAnimating();
        }

        //Internal variables for unit outlets

        [Outlet]
        UITableView purchasesTable { get; set; }

        /// <summary>
        /// Outlet properties are filled in by the runtime when the interface file loads, and are
        /// null before that, for example in the constructor.
        /// </summary>
        [Outlet]
        UIActivityIndicatorView activityIndicator { get; set; }

        public override void ViewDidUnload()
        {
        }

        private void LoadData(List<PurchasableItem> items)
        {
            var products = new List<PurchasableItem>();
            foreach (var item in items)
                if (item.PurchasableItemId == PurchasableItem.BalanceID)
                    products.AddRange(item.Products);
            purchaseData = new PurchasesData(products);
            purchasesTable.Source = purchaseData;
            purchasesTable.ReloadData();
        }

        public override void ViewWillAppear(bool animated)
        {
        }


        void ReleaseDesignerOutlets()
        {
        }

        //create empty purchase property for begin loading
        void CreateEmptyPurchaseProperty()
        {
            LoadData(new List<PurchasableItem>());
            activityIndicator.StartAnimating();
        }

        /// <summary>
        /// Static with one object argument, matching System.Threading.WaitCallback and
        /// TimerCallback; it has no access to instance state except through what is passed as
        /// state.
        /// </summary>
        static void RecivedHttpResponse(object state)
        {
        }

        void CallToSupportButtonClicked()
        {
            
        }

    }
}
