/*
 * A view controller registered for use from an interface file, whose outlets hold a table cell,
 * amount and price labels and an image view. Each outlet property reads and writes its own private
 * field, and Amount and Price are setter-only strings.
 */
namespace CalreVik
{
    using System;
    using MonoTouch.Foundation;
    using MonoTouch.UIKit;

    [Register("CustomPurchasesCell")]
    public class CustomPurchasesCell : UIViewController
    {
        private UITableViewCell myCell;
        private UILabel myAmountLbl;
        private UILabel myPriceLbl;
        private UIImageView myGreenBoxImg;


        public CustomPurchasesCell()
        {
		}

		/// <summary>
		/// The IntPtr constructor lets the runtime wrap a native object it already created, as it
		/// does while loading an interface file; base(handle) binds to that object instead of
		/// making a new one.
		/// </summary>
		public CustomPurchasesCell (IntPtr handle) : base (handle)
		{
		}

		void Initialize ()
		{
		}

        public string Amount
            {
                set
                {
                    myAmountLbl.Text = value;
                }
            }


        public string Price
            {
                set
                {
                    myPriceLbl.Text = value;
                }
            }


        /// <summary>
        /// The nib loader sets outlets through these setters, so myCell and the other backing
        /// fields stay null until that load has happened.
        /// </summary>
        [Outlet]
		UITableViewCell cell 
		{
			get { return myCell; }
			set { myCell = value; }
		}

		[Outlet]
		UILabel amountLbl
		{
			get { return myAmountLbl; }
			set { myAmountLbl = value; }
		}

		[Outlet]
		UILabel priceLbl
		{
			get { return myPriceLbl; }
			set { myPriceLbl = value; }
		}

		[Outlet]
		UIImageView greenBoxImg
		{
			get { return myGreenBoxImg; }
			set { myGreenBoxImg = value; }
		}

        void ReleaseDesignerOutlets()
		{
		}
    }
}
