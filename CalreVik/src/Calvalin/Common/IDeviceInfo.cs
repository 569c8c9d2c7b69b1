namespace Calvalin.Common
{
    /// <summary>
	/// The interface provides device information (os version, device model). This information will be
	/// include to error.
	/// </summary>
  	public interface IDeviceInfo
	{
		/// <summary>
		/// Gets the os version.
		/// </summary>
		/// <value>The os version.</value>
        string OsVersion { get; }

		/// <summary>
		/// Gets the device model.
		/// </summary>
		/// <value>The model.</value>
        string Model { get; }
    }
}
