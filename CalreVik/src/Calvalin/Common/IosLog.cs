/*
 * The iOS implementation of ILog, whose single member Debug takes a message string; it has a
 * public parameterless constructor and no fields.
 */
namespace Calvalin.Common
{
    using System.Diagnostics;

    /// <summary>
	/// It is realisation if add error to log. It is realised for iOS.
	/// </summary>
	public class IosLog : ILog
	{
        public IosLog()
		{
		}

		/// <summary>
		/// Add message to log
		/// </summary>
		/// <param name="message">message to log</param>
  		public void Debug(string message)
		{
			System.Console.WriteLine(message);
		}
    }
}
