/*
 * Declares a custom string cell and element for MonoTouch.Dialog tables. The element overrides
 * Selected and Deselected and exposes a Clicked event, while the cell overrides SetHighlighted.
 * Each has an UpdateCell method, and CustomSwitchCell is a UITableViewCell subclass with no
 * members.
 */
using System;
using MonoTouch.Foundation;
using MonoTouch.UIKit;
using MonoTouch.CoreGraphics;
using MonoTouch.Dialog;

namespace CalreVik
{
	public class CustomStringCell : UITableViewCell{

		public void SetTitle (string title){
		}
		public override void SetHighlighted (bool highlighted, bool animated){
		}
		public void UpdateCell(){
		}
	}

	public class CustomStringElement : Element
	{	
		public event Action Clicked
		{
			add {}remove{}
		}

		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path){
		}

		public override void Deselected(DialogViewController dvc, UITableView tableView, NSIndexPath path){
		}

		public void UpdateCell(){
		}
	}

	public class CustomSwitchCell : UITableViewCell
	{

	}
}
