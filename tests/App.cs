using System;
using System.Linq;
using MonoTouch.UIKit;

namespace CalreVik.Tests
{
	// The app as the stand-in launches it, once for all tests.
	static class App
	{
		static UITabBarController tab;

		public static UITabBarController Tab
		{
			get
			{
				if (tab == null)
				{
					Environment.SetEnvironmentVariable("CALREVIK_SERVER", TestServer.Url);
					UIApplication.Launch("AppDelegate");
					tab = (UITabBarController)UIApplication.SharedApplication.KeyWindow.RootViewController;
				}
				return tab;
			}
		}

		// Brings tab N to the front and gives its screen's controller.
		public static T Show<T>(int index) where T : UIViewController
		{
			Tab.SelectedIndex = index;
			return (T)((UINavigationController)Tab.SelectedViewController).TopViewController;
		}

		public static readonly DeviceConsole Console = new DeviceConsole(null, null);

		// Runs device console commands and gives the screen after the last.
		public static string Do(params string[] commands)
		{
			var t = Tab;
			foreach (var c in commands)
				Console.Execute(c);
			MonoTouch.Foundation.NSRunLoop.Pump(300);
			return DeviceConsole.Screen();
		}

		// Lets the main thread run until the service's answer has arrived (at most 10 seconds).
		public static void Until(Func<bool> arrived)
		{
			for (int i = 0; i < 100 && !arrived(); i++)
				MonoTouch.Foundation.NSRunLoop.Pump(100);
		}
	}
}
