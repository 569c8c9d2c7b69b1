/*
 * Declares two delegates that report a contact with a number, and PhoneChooser, whose Show takes an
 * array of numbers and hands the one the user touches to a callback, and whose PhoneSelected event
 * takes handlers of a contact with a single number string.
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
        private string chosenNumber;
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
					phoneSelected += value;
				}

				remove
				{
					phoneSelected -= value;
				}
			}
        

        /// <summary>
        /// Offers the numbers as an action sheet; the touched one is handed to selected.
        /// </summary>
        public void Show(string[] number, System.Action<string> selected)
        {
            var sheet = new UIActionSheet("Выберите номер");
            foreach (var n in number)
                sheet.AddButton(n);
            sheet.CancelButtonIndex = sheet.AddButton("Отмена");
            sheet.Clicked += (sender, e) => {
                if (e.ButtonIndex == sheet.CancelButtonIndex)
                    return;
                chosenNumber = number[e.ButtonIndex];
                selected(chosenNumber);
            };
            sheet.ShowInView(UIApplication.SharedApplication.KeyWindow);
        }
    }
}
