// --------------------------------------------------------------------------------------------------------------------
// The main class for creating and accepting requests
// </summary>
// --------------------------------------------------------------------------------------------------------------------

namespace CalreVik
{
    using MonoTouch.Foundation;
    using MonoTouch.UIKit;

    /*
     *Main class for work with site using http-request
     */
    public static class HttpRequestSender
    {

        /// <summary>
        /// CurrentPerson and currentPersonNumber have the same types as the item and number
        /// parameters of RegisterPerson, a contact paired with one of its numbers.
        /// </summary>
        private static ContactItem CurrentPerson;
        private static string currentPersonNumber;
        /// <summary>
        /// Static and readonly, so every caller of this class sees the same object for the life of
        /// the app domain, which is what any lock taken on it relies on.
        /// </summary>
        private static readonly object sync = new object();

        // handlers
        private static RecievedBalanceHandler recieveBalance;
        /// <summary>
        /// Each handler field here has the delegate type of one public event below (CountryChanged,
        /// CalledViaHttp, RecivedPurchases, RecivedSID, RedirectSetuped, ProductPurchased), as
        /// recieveBalance does for RecivedBalance, so it can serve as that event's storage.
        /// </summary>
        private static CountryChangedHandler countryChanged;
        private static CalledHandler calledHandler;
        private static RecivedPurchasesHandler recivedPurchases;
        private static RecivedSIDHandler recivedSIDHandler;
        private static SetupedRedirectHandler setupedRedirectHandler;
        private static ProductPurchasedHandler productPurchasedHandler;

        //NSAction for handle asynch operations in main class
        private static NSAction setupRedirectComplited;
        /// <summary>
        /// NSAction is a parameterless void delegate, the type NSObject.InvokeOnMainThread takes,
        /// so a value stored in these fields can be handed to it directly.
        /// </summary>
        private static NSAction silentSetupRedirect;
        private static NSAction setupSidCompleted;
        private static NSAction recieveBalanceCompletion;
        private static NSAction errorHandler;
        private static NSAction makeCallCompletepHandler;
        private static NSAction purchasesRecievedHandler;
        private static NSAction givePurchaseCompletionHandler;

        /// <summary>
        /// A static constructor runs once, before the first use of any static member, so setup
        /// placed here happens before any event subscription or request call.
        /// </summary>
        static HttpRequestSender()
        {
            
        }

        //handlers needed to work
        public static event RecievedBalanceHandler RecivedBalance
            {
                // With explicit add and remove accessors the compiler makes no hidden field, so
                // the event cannot be invoked by name inside the class; raising it has to go
                // through a delegate field of the same type, such as recieveBalance.
                add
                {
                }

                remove
                {
                }
            }


        /// <summary>
        /// Same explicit-accessor pattern as RecivedBalance; countryChanged is the field with the
        /// matching delegate type.
        /// </summary>
        public static event CountryChangedHandler CountryChanged
            {
                add
                {
                }

                remove
                {
                }
            }


        public static event CalledHandler CalledViaHttp
            {
                add
                {
                }

                remove
                {
                }
            }


        public static event RecivedPurchasesHandler RecivedPurchases
            {
                add
                {
                }

                remove
                {
                }
            }


        public static event RecivedSIDHandler RecivedSID
            {
                add
                {
                }

                remove
                {
                }
            }


        public static event SetupedRedirectHandler RedirectSetuped
            {
                add
                {
                }

                remove
                {
                }
            }


        public static event ProductPurchasedHandler ProductPurchased
            {
                add
                {
                }

                remove
                {
                }
            }
        

        /*
         * Register person on server for saving information about jorney
         */
        public static void RegisterPerson(ContactItem item, string number)
        {
        }

        /*
         * Setup redirect phone number
         */
        public static void SetRedirect(string login, string password, string forwardPhone)
        {
        }


        /*
         * Provide purchase content and show message about it
         */
        public static void ProvidePurchase(bool silent = true)
        {
        }


        /*
         * Authenticate user and save is password and login and get current balance
         */
        public static void GetSID(string Sid)
        {
        }


        /*
         * Youy can call via http using our site to save your credit
         */
        public static void Call(string toNumber, string login, string password)
        {
        }


        /// <summary>
        /// These private methods all take no arguments and return void, exactly NSAction's shape,
        /// so each one can be assigned to one of the NSAction fields above and passed to
        /// InvokeOnMainThread.
        /// </summary>
        private static void RegistrationAndSaveResponse()
        {
        }

        private static void ErrorHandler()
        {
        }

        private static void GetCompletion()
        {
        }

        private static void SetBalance()
        {
        }

        private static void ResponseComplete()
        {
        }

        private static void ProvidePurchasedContentHandler()
        {
        }

        private static void SilentRedirectCompletion()
        {
        }

        private static void PurchasesCompletion()
        {
        }
      
    }
}
