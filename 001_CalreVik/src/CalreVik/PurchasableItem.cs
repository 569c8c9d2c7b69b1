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

        public PurchasableItem()
        {
        }

        public string PurchasableItemId
            {
                set
                {
                }
            }


        public string Title
            {
                set
                {
                }
            }


        public string Description
            {
                set
                {
                }
            }


        /// <summary>
        /// Amount and Value are strings, not numbers, so any arithmetic on them needs parsing
        /// first.
        /// </summary>
        public string Amount
            {
                set
                {
                }
            }


        public string Value
            {
                set
                {
                }
            }
        }
}
