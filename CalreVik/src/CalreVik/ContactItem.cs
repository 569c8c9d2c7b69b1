/*
 * Plain data for one contact: names, a phone array stored by reference, and an id that stays -1
 * unless one is given.
 */
namespace CalreVik
{
	public class ContactItem
	{
		public int id = -1;
		public string firstName;  
		public string lastName;  
		public string[] phoneNumbers;
		
		public string lastCalledNumber;
		
		public ContactItem() {}
		
		public ContactItem(string FirstName, string LastName, string[] PhoneNumbers, int Id)
		{
			firstName = FirstName;
			lastName = LastName;
			
			phoneNumbers = PhoneNumbers;
			id = Id;
		}
	}
}
