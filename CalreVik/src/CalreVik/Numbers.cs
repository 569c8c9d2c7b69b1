/*
 * Row type for sqlite-net holding a phone number with two int columns, Id and PersonId.
 */
namespace CalreVik
{
    using SQLite;

    public class Numbers
    {
        private int _Id;
        private int _PersonId;
        private string _phoneNumber;

        public Numbers()
        {

        }

        public int Id
            {
                set
                {
                }
            }

        public int PersonId
            {
                set
                {
                }
            }

        /// <summary>
        /// sqlite-net makes PhoneNumber the table's primary key, not Id, so a number can appear in
        /// only one row. Inserting the same number again, even with another PersonId, fails with a
        /// constraint error under Insert, while InsertOrReplace overwrites the earlier row.
        /// </summary>
        [PrimaryKey]
        public string PhoneNumber
            {
                set
                {
                }
            }
    }
}
