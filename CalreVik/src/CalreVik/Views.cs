/*
 * Small views and helpers the screens use: the help screen's instruction images and the keyboard
 * notifications of the forwarding screen.
 */
using System;
using System.Collections.Generic;
using MonoTouch.Foundation;
using MonoTouch.UIKit;

namespace CalreVik
{
	// An image of the help screen that shows the instruction named by its action.
	[Register("InstructionsView")]
	public class InstructionsView : UIImageView
	{
		public InstructionsView()
		{
		}

		public void ActionPerformed(string action)
		{
			Image = UIImage.FromFile("images/instructions_" + action.Trim() + ".png");
		}
	}

	// Observers by notification name, handed on to NSNotificationCenter.
	public class NotificationCenter
	{
		public static readonly NotificationCenter DefaultCenter = new NotificationCenter();
		private readonly Dictionary<string, List<NSObject>> observers = new Dictionary<string, List<NSObject>>();

		public void AddObserver(NSString name, EventHandler handler)
		{
			if (!observers.ContainsKey(name))
				observers[name] = new List<NSObject>();
			observers[name].Add(NSNotificationCenter.DefaultCenter.AddObserver(name, n => handler(n, EventArgs.Empty)));
		}

		public void RemoveObserver(NSString name)
		{
			if (!observers.ContainsKey(name))
				return;
			foreach (var token in observers[name])
				NSNotificationCenter.DefaultCenter.RemoveObserver(token);
			observers.Remove(name);
		}
	}
}
