/*
 * Row type for sqlite-net, which by default maps the class to a table of the same name and each
 * public property to a column: an id, a last call time, the last called phone, and a first and
 * last name.
 */
namespace CalreVik
{
    using System;
    using SQLite;

    public class JournalPersons
    {
        private int _Id;
        private string lastCalledPhone;
        private string firstName;
        private string lastName;


        public JournalPersons()
        {

        }

        public int Id
            {
                set
                {
                }
            }


        public DateTime LastCallTime
            {
                set
                {
                }
            }


        public string LastCalledPhone
            {
                set
                {
                }
            }


        public string FirstName
            {
                set
                {
                }
            }


        public string LastName
            {
                set
                {
                }
            }
        
    }
}
