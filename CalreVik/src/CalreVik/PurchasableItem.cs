/*
 * Plain data holder for one purchasable item: id, title, description, amount and value, all
 * strings set through properties.
 */
namespace CalreVik
{
    public class PurchasableItem
    {
        private string purchasableItemId;
        private string title;
        private string description;
        private string amount;
        private string value;

        /// <summary>
        /// The id of the item whose Products are the balance top-ups the shop lists.
        /// </summary>
        public const string BalanceID = "balance";

        public PurchasableItem()
        {
            Products = new System.Collections.Generic.List<PurchasableItem>();
        }

        public string PurchasableItemId
            {
                get { return purchasableItemId; }
                set
                {
                    purchasableItemId = value;
                }
            }


        public string ItemName
            {
                get { return title; }
                set
                {
                    title = value;
                }
            }


        public string Description
            {
                get { return description; }
                set
                {
                    description = value;
                }
            }


        public System.Collections.Generic.List<PurchasableItem> Products { get; set; }


        /// <summary>
        /// Amount and Value are strings, not numbers, so any arithmetic on them needs parsing
        /// first.
        /// </summary>
        public string Amount
            {
                get { return amount; }
                set
                {
                    amount = value;
                }
            }


        public string Value
            {
                get { return this.value; }
                set
                {
                    this.value = value;
                }
            }
        }
}
