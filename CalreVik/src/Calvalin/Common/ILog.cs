namespace Calvalin.Common
{
    /// <summary>
	/// Interface that needs to be realised to add log.
	/// </summary>
	public interface ILog
	{
		/// <summary>
		/// Add message to the log.
		/// </summary>
		void Debug(string message);
    }
}
