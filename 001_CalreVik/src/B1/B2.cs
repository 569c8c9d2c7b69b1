/*
 * Prepares the phone numbers that go inside the service's SMS bodies (the activation code's
 * number and the login and forwarding number of a forwarding command): the service reads them
 * as digits only.
 */
namespace B1
{
	using System.Text.RegularExpressions;

	public static class B2
	{
		private static readonly Regex notDigit = new Regex(@"[^\d]");

		/// <summary>
		/// The number with everything but its digits removed: "+7 (12) 34-5" gives "712345".
		/// </summary>
		public static string B5(string number)
		{
			return notDigit.Replace(number ?? "", "");
		}
	}
}
