// --------------------------------------------------------------------------------------------------------------------
// The main class for creating and accepting requests
// </summary>
// --------------------------------------------------------------------------------------------------------------------

namespace CalreVik
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using MonoTouch.Foundation;
    using MonoTouch.UIKit;

    /*
     *Main class for work with site using http-request
     */
    public class HttpRequestSender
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
            setupRedirectComplited = RegistrationAndSaveResponse;
            silentSetupRedirect = SilentRedirectCompletion;
            setupSidCompleted = GetCompletion;
            recieveBalanceCompletion = SetBalance;
            errorHandler = ErrorHandler;
            makeCallCompletepHandler = ResponseComplete;
            purchasesRecievedHandler = PurchasesCompletion;
            givePurchaseCompletionHandler = ProvidePurchasedContentHandler;
            var policy = new HttpWebRequestClientCertificateTest();
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
                policy.CheckValidationResult(null, certificate, sender as WebRequest, (int)errors);
        }

        // the service's answer to the last request, read by the completion handlers
        private static string response;
        private static readonly NSObject mainThread = new NSObject();

        // the service's address: CALREVIK_SERVER, this machine by default
        private static string Server
        {
            get { return Environment.GetEnvironmentVariable("CALREVIK_SERVER") ?? "http://localhost:5080/"; }
        }

        /*
         * Sends the request in another thread; the answer is handed to the main thread
         */
        private static void Send(string query, NSAction completion)
        {
            ThreadPool.QueueUserWorkItem(state => {
                try
                {
                    string answer;
                    using (var client = new WebClient())
                        answer = client.DownloadString(Server.TrimEnd('/') + "/" + query);
                    lock (sync)
                        response = answer.Trim();
                    mainThread.InvokeOnMainThread(completion);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Request " + query + " failed: " + ex.Message);
                    Calvalin.Common.ErrorHandler.Handle(ex, true);
                    lock (sync)
                        response = query;
                    mainThread.InvokeOnMainThread(errorHandler);
                }
            });
        }

        private static string Arg(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        //handlers needed to work
        public static event RecievedBalanceHandler RecivedBalance
            {
                // With explicit add and remove accessors the compiler makes no hidden field, so
                // the event cannot be invoked by name inside the class; raising it has to go
                // through a delegate field of the same type, such as recieveBalance.
                add
                {
                    recieveBalance += value;
                }

                remove
                {
                    recieveBalance -= value;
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
                    countryChanged += value;
                }

                remove
                {
                    countryChanged -= value;
                }
            }


        public static event CalledHandler CalledViaHttp
            {
                add
                {
                    calledHandler += value;
                }

                remove
                {
                    calledHandler -= value;
                }
            }


        public static event RecivedPurchasesHandler RecivedPurchases
            {
                add
                {
                    recivedPurchases += value;
                }

                remove
                {
                    recivedPurchases -= value;
                }
            }


        public event RecivedSIDHandler RecivedSID
            {
                add
                {
                    recivedSIDHandler += value;
                }

                remove
                {
                    recivedSIDHandler -= value;
                }
            }


        public static event SetupedRedirectHandler RedirectSetuped
            {
                add
                {
                    setupedRedirectHandler += value;
                }

                remove
                {
                    setupedRedirectHandler -= value;
                }
            }


        public static event ProductPurchasedHandler ProductPurchased
            {
                add
                {
                    productPurchasedHandler += value;
                }

                remove
                {
                    productPurchasedHandler -= value;
                }
            }
        

        /*
         * Register person on server for saving information about jorney
         */
        public static void RegisterPerson(ContactItem item, string number)
        {
            CurrentPerson = item;
            currentPersonNumber = number;
        }

        /*
         * Setup redirect phone number
         */
        public static void SetRedirect(string login, string password, string forwardPhone)
        {
            Send("redirect?login=" + Arg(login) + "&password=" + Arg(password) + "&forward=" + Arg(forwardPhone), setupRedirectComplited);
        }


        /*
         * Provide purchase content and show message about it
         */
        public static void ProvidePurchase(bool silent = true)
        {
            Send("provide?login=" + Arg(UserSettings.Login) + "&product=" + Arg(UserSettings.TemporaryId) + "&receipt=" + Arg(UserSettings.TemporaryReceipment), givePurchaseCompletionHandler);
        }

        /*
         * Ask the service for the products it sells
         */
        public static void GetPurchases()
        {
            Send("purchases", purchasesRecievedHandler);
        }


        /*
         * Authenticate user and save is password and login and get current balance
         */
        public void GetSID(string Sid = null)
        {
            Send("sid?device=" + Arg(Sid ?? UIDevice.CurrentDevice.UniqueIdentifier), setupSidCompleted);
        }


        /*
         * Youy can call via http using our site to save your credit
         */
        public static void Call(string toNumber, string login, string password)
        {
            Send("call?to=" + Arg(toNumber) + "&login=" + Arg(login) + "&password=" + Arg(password), makeCallCompletepHandler);
        }


        /// <summary>
        /// These private methods all take no arguments and return void, exactly NSAction's shape,
        /// so each one can be assigned to one of the NSAction fields above and passed to
        /// InvokeOnMainThread.
        /// </summary>
        private static void RegistrationAndSaveResponse()
        {
            if (setupedRedirectHandler != null)
                setupedRedirectHandler();
        }

        private static void ErrorHandler()
        {
            if (response.StartsWith("provide") && Settings.BalansProvideFailed != null)
                Settings.BalansProvideFailed();
            UIAlertView alert = new UIAlertView();
            alert.Title = "Ошибка";
            alert.Message = "Нет соединения с сервером";
            alert.AddButton("OK");
            alert.Show();
        }

        // each SID answer goes once to the handlers subscribed when it came, then they are cleared
        private static void GetCompletion()
        {
            RecivedSIDHandler handlers = recivedSIDHandler;
            recivedSIDHandler = null;
            if (handlers != null)
                handlers(response);
        }

        // answers "ok BALANCE"; keeps the balance and tells who listens
        private static void SetBalance()
        {
            string[] parts = response.Split(' ');
            UserSettings.CurrentBalance = parts[parts.Length - 1];
            UserSettings.Save();
            if (recieveBalance != null)
                recieveBalance(UserSettings.CurrentBalance);
        }

        // answers "ok BALANCE" when the call is placed, "nomoney BALANCE" when the balance is too low
        private static void ResponseComplete()
        {
            SetBalance();
            if (response.StartsWith("nomoney"))
            {
                AppDelegate.ShowNotEnoughMoney();
                return;
            }
            if (calledHandler != null)
                calledHandler();
        }

        private static void ProvidePurchasedContentHandler()
        {
            SetBalance();
            UserSettings.ContentNotProvided = false;
            UserSettings.Save();
            if (productPurchasedHandler != null)
                productPurchasedHandler();
            if (Settings.BalansProvideSuccessed != null)
                Settings.BalansProvideSuccessed(true);
        }

        private static void SilentRedirectCompletion()
        {
        }

        // answers a line "ID;NAME;PRICE" for each balance product
        private static void PurchasesCompletion()
        {
            var balance = new PurchasableItem();
            balance.PurchasableItemId = PurchasableItem.BalanceID;
            foreach (string line in response.Split('\n'))
            {
                string[] parts = line.Trim().Split(';');
                if (parts.Length < 3)
                    continue;
                var product = new PurchasableItem();
                product.PurchasableItemId = parts[0];
                product.ItemName = parts[1];
                product.Value = parts[2];
                balance.Products.Add(product);
            }
            if (recivedPurchases != null)
                recivedPurchases(new List<PurchasableItem> { balance });
        }
      
    }
}
