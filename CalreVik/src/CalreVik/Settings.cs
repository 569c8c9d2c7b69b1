/*
 * Builds the settings screen as a MonoTouch.Dialog form hosted inside this controller's view. The
 * form has one call section per entry in FrogGlobals.currentCountries, a switch for sending
 * internet traffic over SMS, links to the forwarding and purchases screens, and a link to the
 * developers page. The switch handlers reset
 * FrogGlobals to its standard settings before they store the new value. The developers page is
 * created lazily and reused, and MakeInAppPurchases builds a shop that lists balance products with
 * one or two buy options each.
 */
using System;
using System.Linq;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.Dialog;

namespace CalreVik
{
	public partial class Settings : UIViewController
	{
		private StyledStringElement Redirect;
		private BooleanElement useSms;
		private DialogViewController dvc;
		private UIBarButtonItem saveBtn;
		private StyledStringElement about;
		private RedirectViewController redirVC;
		private AboutDevelopersViewController aboutVC;
		private PurchaseCreditsViewController purchacesVC;
		
		public Settings(IntPtr handle) : base(handle)
		{
		}
		
		public Settings ()
		{
		}
		
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			
			// The switch starts from the stored FrogGlobals.UseOnlySms value, so the form
			// shows the current setting each time the view loads.
			useSms = new BooleanElement ("Заменить интернет на Sms", FrogGlobals.UseOnlySms);
			
			Redirect = new StyledStringElement ("Настройки редиректа", () => {
				RedirectSettings();
			});
			
			// Order matters here: the reset runs first and the chosen value is written after it.
			useSms.ValueChanged += (sender, e) => {
				// ставим класс в стандартны вид
				FrogGlobals.SetSystemFrogSettings();
				FrogGlobals.UseOnlySms = ((BooleanElement)sender).Value;
			};
		
			about = new StyledStringElement ("О разработчиках", () => {
				if (aboutVC == null)
					aboutVC = new AboutDevelopersViewController();
				NavigationController.PushViewController(aboutVC, true);
			});
			
			// создаем кнопку сохранения настроек
			saveBtn = new UIBarButtonItem(UIBarButtonSystemItem.Save);
			saveBtn.Clicked += (sender, e) => {
				
				NavigationController.PopViewControllerAnimated(true);
			};
			
			
			// Each key/value pair in currentCountries becomes a section whose radio rows are the
			// strings in its Value; all these sections share the same caption.
			var root = new RootElement ("Настройки - II") {
				from a in FrogGlobals.currentCountries
				select new Section("Звонок") {
					from r in a.Value
					select (Element) new RadioElement (r)
				},
				new Section("Интернет") {
					useSms,
				},
				new Section("Услуги") {
					Redirect,
					new StyledStringElement ("Купить монеты", () => {
						if (purchacesVC == null)
							purchacesVC = new PurchaseCreditsViewController();
						NavigationController.PushViewController(purchacesVC, true);
					}),
				},
				new Section("Разработчики") {
					about,
				},
			};
			
			dvc = new DialogViewController (root);
			
			// Only the dialog's view is added as a subview; the dvc field keeps the reference to
			// the controller that owns it.
			View.AddSubview(dvc.View);
		}

		/// <summary>
		/// Uses the same lazily created aboutVC as the about element's action, so both paths push
		/// one instance.
		/// </summary>
		private void HandleAboutBtnTouchUpInside (object sender, EventArgs e)
		{
			if (aboutVC == null)
				aboutVC = new AboutDevelopersViewController();
			
			NavigationController.PushViewController(aboutVC, true);
		}

		/// <summary>
		/// UISwitch version of the useSms handler, with the same reset-then-store order.
		/// </summary>
		private void HandleUseInternetValueChanged (object sender, EventArgs e)
		{
			// ставим класс в стандартны вид
			FrogGlobals.SetSystemFrogSettings();
			FrogGlobals.UseOnlySms = ((UISwitch)sender).On;
		}
		
		private void RedirectSettings()
		{		
			if (redirVC == null)
				redirVC = new RedirectViewController();
			NavigationController.PushViewController(redirVC, true);	
		}
		
		/// <summary>
		/// Each balance product becomes a nested page with a phone-number buy option and, when
		/// FrogGlobals.Token is non-empty, an account buy option; both call
		/// AppDelegate.PurchaseProduct for that product without a loading overlay.
		/// </summary>
		private void MakeInAppPurchases(object sender, EventArgs e)
		{						
			
			DialogViewController shopDia = new DialogViewController(UITableViewStyle.Grouped, null);
			shopDia.Autorotate = true;
			RootElement root = new RootElement("Магазин");
			root.Add(new Section());
			foreach (var item in Settings.CurrentPurchases)
			{
				if (item.PurchasableItemId == PurchasableItem.BalanceID)
				{
					foreach (var subitem in item.Products)
					{
						RootElement actionsRoot = new RootElement(subitem.ItemName);
						Section actionsSection = new Section();
						StyledStringElement buyWithPhone = new StyledStringElement("Купить с номера телефона", () => AppDelegate.PurchaseProduct(subitem));
						StyledStringElement buyWithToken = null;
						if (!String.IsNullOrEmpty (FrogGlobals.Token)) 
						{
							buyWithToken = new StyledStringElement("Купить с учетной записи", () => AppDelegate.PurchaseProduct(subitem));
						}
						actionsSection.Add (buyWithPhone);
						if (!String.IsNullOrEmpty (FrogGlobals.Token))
							actionsSection.Add (buyWithToken);
						actionsRoot.Add (actionsSection);
						root[0].Add(actionsRoot);
					}

				}
			}
			
			shopDia.Root = root;
			UIViewController expander = new UIViewController();			
			var modalNav = new UINavigationController(expander);
			shopDia.NavigationItem.SetRightBarButtonItem( new UIBarButtonItem(UIBarButtonSystemItem.Cancel, (obj, ev) => {
				modalNav.DismissModalViewControllerAnimated(true);
			}), false);
			NavigationController.PushViewController(shopDia, false);
			NavigationController.PresentModalViewController(modalNav, false);
		}
		
		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);
		}
		
		// Places a call: AdressBookViewController subscribes its CallPerson, the screens raise it.
		public static PersonSelectedHandler Call;
		
		public static bool isInPhoneCall;
		
		public static bool isInPurchaseProcess;
		
		// The purchase handlers that AppDelegate sets; each clears itself once called.
		public static Action<bool> BalansProvideSuccessed;
		public static Action BalansProvideFailed;
		
		// The products the service offers, loaded by Purchase.
		public static System.Collections.Generic.List<PurchasableItem> CurrentPurchases = new System.Collections.Generic.List<PurchasableItem>();
		
		// Whether the user was already asked to rate the app.
		public static bool WasAsked
		{
			get { return UserSettings.Reviewed; }
			set { UserSettings.Reviewed = value; UserSettings.Save(); }
		}
		
		// The country chosen for calls, kept between runs.
		public static string currentCountry
		{
			get { return NSUserDefaults.StandardUserDefaults.StringForKey("currentCountry"); }
			set { NSUserDefaults.StandardUserDefaults.SetString(value, "currentCountry"); }
		}
		
		/// <summary>
		/// True when the products are already loaded; otherwise asks the service for them and runs
		/// loaded once they arrive.
		/// </summary>
		public static bool Purchase(int kind, Action loaded)
		{
			if (CurrentPurchases.Count > 0)
				return true;
			RecivedPurchasesHandler received = null;
			received = (items) => {
				HttpRequestSender.RecivedPurchases -= received;
				CurrentPurchases = items;
				loaded();
			};
			HttpRequestSender.RecivedPurchases += received;
			HttpRequestSender.GetPurchases();
			return false;
		}
	}
}
