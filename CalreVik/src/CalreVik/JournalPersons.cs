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

        /// <summary>
        /// A call to phoneNumber placed now; person is null when the number has no contact.
        /// </summary>
        public JournalPersons(ContactItem person, string phoneNumber)
        {
            ContactItem = person;
            LastCalledPhone = phoneNumber;
            LastCallTime = DateTime.Now;
            if (person != null)
            {
                Id = person.id;
                FirstName = person.firstName;
                LastName = person.lastName;
            }
        }

        public ContactItem ContactItem { get; set; }

        public int Id
            {
                get { return _Id; }
                set
                {
                    _Id = value;
                }
            }


        public DateTime LastCallTime { get; set; }


        public string LastCalledPhone
            {
                get { return lastCalledPhone; }
                set
                {
                    lastCalledPhone = value;
                }
            }


        public string FirstName
            {
                get { return firstName; }
                set
                {
                    firstName = value;
                }
            }


        public string LastName
            {
                get { return lastName; }
                set
                {
                    lastName = value;
                }
            }
        
    }
}
