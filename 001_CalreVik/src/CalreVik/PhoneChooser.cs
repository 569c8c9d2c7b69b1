/*
 * Declares two delegates that report a contact with a number, and PhoneChooser, whose Show takes a
 * contact with an array of numbers and whose PhoneSelected event hands back the contact with a
 * single number string.
 */
using MonoTouch.UIKit;

namespace CalreVik
{
    /// <summary>
    /// The second parameter is named phoneNumbers but is one string, not an array.
    /// </summary>
    public delegate void PersonSelectedHandler(ContactItem person, string phoneNumbers);
    public delegate void PhoneSelectedHandler(ContactItem person, string phoneNumber);

    public class PhoneChooser
    {
        private string numb;
		/// <summary>
		/// Has the PhoneSelected event's delegate type; because that event has explicit accessors,
		/// raising it has to go through a field like this.
		/// </summary>
		private PhoneSelectedHandler phoneSelected;

		public PhoneChooser()
		{

		}

		public event PhoneSelectedHandler PhoneSelected
			{
				add
				{
				}

				remove
				{
				}
			}
        

        public void Show(ContactItem person, string[] number)
        {
        }
    }
}
