/*
 * Static helper whose ShowActionSheet takes a contact, one number and a view controller, with one
 * static UIActionSheet field and a static Called event of type CalledHandler shared by every
 * caller.
 */
namespace CalreVik
{
    using MonoTouch.Dialog;
    using MonoTouch.UIKit;

    public static class ActionSheetHelper
    {
        /// <summary>
        /// Static, so one action sheet reference is held for the whole app and every
        /// ShowActionSheet call shares this field.
        /// </summary>
        private static UIActionSheet actionSheet;
        private static CalledHandler CalledViaHTTP;

        static ActionSheetHelper()
        {

        }
        /// <summary>
        /// Same explicit-accessor pattern as elsewhere; CalledViaHTTP is the CalledHandler field
        /// with the matching type.
        /// </summary>
        public static event CalledHandler Called
            {
                add
                {
                }

                remove
                {
                }
            }

        public static void ShowActionSheet(ContactItem person, string number, UIViewController v)
        {
        }
    }
}
