/*
 * Starts the app by handing control to UIKit, with the registered AppDelegate class as the
 * application delegate.
 */
using System;
using System.Linq;
using MonoTouch.UIKit;
using MonoTouch.Foundation;

namespace CalreVik
{
	public class Application
	{
		// This is the main entry point of the application.
		static void Main (string[] args)
		{
			// if you want to use a different Application Delegate class from "AppDelegate"
			// you can specify it here.
			UIApplication.Main (args, null, "AppDelegate");
	    }
	}
}
