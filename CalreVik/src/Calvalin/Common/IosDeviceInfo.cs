/*
 * Declares the iOS implementation of IDeviceInfo, which has to supply read-only OsVersion and
 * Model strings for error reports.
 */
namespace Calvalin.Common
{
    using MonoTouch.Foundation;
    using MonoTouch.UIKit;

    /// <summary>
	/// Provides device info for iOS platiform.
	/// </summary>
	public partial class IosDeviceInfo : IDeviceInfo
	{
        public IosDeviceInfo()
		{
		}

		public string OsVersion
		{
			get { return UIDevice.CurrentDevice.SystemVersion; }
		}

		public string Model
		{
			get { return UIDevice.CurrentDevice.Model; }
		}
    }
}
