namespace Calvalin.Common
{
    /// <summary>
	/// Represents a storage for errors.
	/// </summary>
	public interface IDeviceStorage
	{
		/// <summary>
		/// Save the value to storage.
		/// </summary>
		void Save(string value, string key);

		/// <summary>
		/// Load the value from storage.
		/// </summary>
		string Load(string key);
   }
}
