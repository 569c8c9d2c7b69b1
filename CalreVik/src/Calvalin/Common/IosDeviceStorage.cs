/*
 * Implements IDeviceStorage for iOS with Foundation types. That interface requires Save and Load,
 * both keyed by string, and Save takes the value first and the key second.
 */
namespace Calvalin.Common
{
    using MonoTouch.Foundation;

    /// <summary>
	/// It is realisation if save to storage. It is realised for iOS.
	/// </summary>
	public partial class IosDeviceStorage : IDeviceStorage
	{
        public IosDeviceStorage()
		{
        }

		/// <summary>
		/// Save to the defaults storage
		/// </summary>
        /// <param name="value">message to save</param>
		public void Save(string value, string key)
		{
			NSUserDefaults.StandardUserDefaults.SetString(value, key);
			NSUserDefaults.StandardUserDefaults.Synchronize();
		}

		/// <summary>
		/// Load from the defaults storage; null when nothing is saved under the key.
		/// </summary>
		public string Load(string key)
		{
			return NSUserDefaults.StandardUserDefaults.StringForKey(key);
		}
    }
}
