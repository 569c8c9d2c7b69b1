/*
 * Declares the parameterless MakePurchaseDelegate and a dialog class whose MakePurchase event uses
 * it; Show and the private NoOtherNumbers take no arguments.
 */
using MonoTouch.UIKit;

namespace CalreVik
{
    public delegate void MakePurchaseDelegate();


    public class NotEnoughMoneyDialog
    {
		private MakePurchaseDelegate makePurchaseHandler;

		public NotEnoughMoneyDialog()
		{
		}

		public event MakePurchaseDelegate MakePurchase
			{
				add
				{
				}

				remove
				{
				}
			}

		public void Show()
		{
		}

		void NoOtherNumbers()
		{
		}
    }
}
