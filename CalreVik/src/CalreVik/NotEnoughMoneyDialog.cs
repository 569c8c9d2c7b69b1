/*
 * Declares the parameterless MakePurchaseDelegate and a dialog class whose MakePurchase event uses
 * it; Show and the private NoOtherNumbers take no arguments.
 */
using System.Collections.Generic;
using MonoTouch.Dialog;
using MonoTouch.UIKit;

namespace CalreVik
{
    public delegate void MakePurchaseDelegate();


    public class NotEnoughMoneyDialog
    {
		private MakePurchaseDelegate makePurchaseHandler;
		private readonly List<string> buttons = new List<string>();

		// The dialog's screen: the root set by the caller, then a section with the buttons.
		public readonly DialogViewController dvc;

		public string Title
		{
			get { return dvc.Title; }
			set { dvc.Title = value; }
		}

		public NotEnoughMoneyDialog()
		{
			dvc = new ButtonsDialog(this);
			// The pay button opens the shop.
			MakePurchase += () => AppDelegate.ProvidePurchase(false);
		}

		public event MakePurchaseDelegate MakePurchase
			{
				add
				{
					makePurchaseHandler += value;
				}

				remove
				{
					makePurchaseHandler -= value;
				}
			}

		// Buttons in the order added: the second pays, the others close the dialog.
		public void AddButton(string title)
		{
			buttons.Add(title);
		}

		public void Show()
		{
			UIApplication.SharedApplication.KeyWindow.RootViewController.PresentModalViewController(dvc, true);
		}

		void NoOtherNumbers()
		{
			dvc.DismissModalViewControllerAnimated(true);
		}

		void ButtonTapped(int index)
		{
			NoOtherNumbers();
			if (index == 1 && makePurchaseHandler != null)
				makePurchaseHandler();
		}

		class ButtonsDialog : DialogViewController
		{
			readonly NotEnoughMoneyDialog dialog;
			Section section;

			public ButtonsDialog(NotEnoughMoneyDialog dialog) : base(new RootElement(""))
			{
				this.dialog = dialog;
			}

			public override void ViewWillAppear(bool animated)
			{
				base.ViewWillAppear(animated);
				if (section != null)
					return;
				section = new Section();
				for (int i = 0; i < dialog.buttons.Count; i++)
				{
					int index = i;
					section.Add(new StringElement(dialog.buttons[i], () => dialog.ButtonTapped(index)));
				}
				Root.Add(section);
			}
		}
    }
}
