/*
 * The app's shared state: the recent calls in memory, the last called number, the counters and
 * settings the screens read, and the call itself (Redirect), over the internet or as an SMS.
 * Stored values live in UserSettings.
 */
using System;
using System.Collections.Generic;
using MonoTouch.UIKit;

namespace CalreVik
{
	public class FrogGlobals
	{
		// The latest calls, newest first; CallPerson shifts them one slot down.
		public static JournalPersons[] Journal = new JournalPersons[5];

		public static string lastCalledNum = "";

		// How many calls were placed since the start.
		public static int CountPressingButton = 0;

		// The account token; empty while the user has no account.
		public static string Token = "";

		// The countries calls can go to, a radio section each.
		public static Dictionary<string, string[]> currentCountries = new Dictionary<string, string[]> {
			{ "Страны", new[] { "Россия", "Украина", "Беларусь", "Казахстан" } },
		};

		// True when calls go as SMS instead of over the internet.
		public static bool UseOnlySms
		{
			get { return UserSettings.UseOnlySms; }
			set { UserSettings.UseOnlySms = value; UserSettings.Save(); }
		}

		public XmlHelper XmlHelper
		{
			get { return xmlHelper; }
		}

		private XmlHelper xmlHelper;

		// Saves the settings and opens the saved journal.
		public FrogGlobals SaveFrog()
		{
			UserSettings.Save();
			xmlHelper = new XmlHelper();
			return this;
		}

		// Back to the stored settings.
		public static void SetSystemFrogSettings()
		{
			UserSettings.Load();
		}

		// Keeps the activation: the SID and the device it was issued to.
		public static void ActivationUser(string SID, string deviceUDID)
		{
			UserSettings.SID = SID;
			UserSettings.Login = deviceUDID;
			UserSettings.Password = SID;
			UserSettings.Activated = true;
			UserSettings.Save();
			DB.SaveLogin(deviceUDID, SID);
			DB.SaveSID(SID);
		}

		// Calls lastCalledNum: as an SMS when the switch is on, else through the service.
		public static void Redirect()
		{
			CountPressingButton++;
			if (UseOnlySms)
			{
				SmsSender.RegisterView(UIApplication.SharedApplication.KeyWindow.RootViewController);
				SmsSender.Call(lastCalledNum, UserSettings.CurrentNumber, UserSettings.Login, UserSettings.Password);
			}
			else
			{
				HttpRequestSender.Call(lastCalledNum, UserSettings.Login, UserSettings.Password);
			}
		}
	}
}
