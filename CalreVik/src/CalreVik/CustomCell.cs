/*
 * Declares a table cell and a MonoTouch.Dialog element for a settings table. StringWithButtonCell
 * has a handler whose (object, EventArgs) signature fits a button's TouchUpInside event, a handler
 * for a balance string, and a public method that takes the balance to show.
 * StringWithButtonElement exposes setters for a balance string and a UIColor.
 */
using System;
using System.Drawing;

using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.CoreGraphics;
using MonoTouch.Dialog;

namespace CalreVik
{
	public class StringWithButtonCell : UITableViewCell
	{
		/// <summary>
		/// Handles the received balance.
		/// </summary>
		/// <param name="money">Money.</param>
		private void HandleHttpRequestSenderRecivedBalance(string money){
			
		}


		/// <summary>
		/// Handles the button touch up inside.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void HandleButtonTouchUpInside (object sender, EventArgs e){
			
		}


		/// <summary>
		/// Checks the balance.
		/// </summary>
		private void checkBalance(){
			
		}

		/// <summary>
		/// Updates the balance cell.
		/// </summary>
		/// <param name="balance">Balance.</param>
		public void updateBalanceCell(string balance){
			
		}
	}

	public class StringWithButtonElement : Element
	{
	

		/// <summary>
		/// Updates the balance.
		/// </summary>
		/// <param name="_balance">Balance.</param>
		public void UpdateBalance(string _balance){
			
		}

		/// <summary>
		/// Sets the color.
		/// </summary>
		/// <param name="color">Color.</param>
		public void SetColor(UIColor color){
			
		}

	}

	/// <summary>
	/// Declares no overrides, so it keeps Element's default rendering and selection behaviour.
	/// </summary>
	public class MySwitchElement : Element
	{
		
	}






}
