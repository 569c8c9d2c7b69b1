/*
 * ErrorHandler is a static error reporter with two Init overloads taking an app name, a version,
 * an IDeviceInfo, an ILog and an IDeviceStorage; the longer one also takes a server URL. Static
 * fields exist for each of those values and are shared by every member. Handle is the public entry
 * for an exception, with a flag for whether it came from another thread, while the private Send,
 * SaveError, DeleteError, UploadError and UploadErrorAsync work on the error as bytes and a site
 * string.
 */
namespace Calvalin.Common
{
    using System;
    using System.Net;
    using MonoTouch.Foundation;
    using MonoTouch.UIKit;

    /// <summary>
	/// Handles exceptions and appear dialog about send error.
	/// </summary>
	public static class ErrorHandler
	{
		//These values need for compute the path to server
		private static string _appName;
		private static string _version;

		//Uploader uploads errors to server
		private static WebClient uploader;

		/// <summary>
		/// Explicitly null at start; the six-argument Init is the only member whose parameters
		/// include a server URL.
		/// </summary>
		private static string _serverUrl = null;

		//It is needed for initialize _errorHelper
		private static IDeviceInfo _deviceInfo;

		//It is needed for initialize _errorHelper
		private static ILog _log;

		//It needs for save error while it is sending to server
		private static IDeviceStorage _errorHelper;

		//The key of the saved error in the storage
		private const string ErrorKey = "Calvalin.Common.ErrorHandler.Error";

		/// <summary>
		/// Differs from the overload below only by the trailing serverUrl; the first five
		/// parameters match in type and order.
		/// </summary>
		public static void Init(string appName, string version, IDeviceInfo deviceInfo, ILog log, IDeviceStorage iDeviceStorage, string serverUrl)
		{
			_appName = appName;
			_version = version;
			_deviceInfo = deviceInfo;
			_log = log;
			_errorHelper = iDeviceStorage;
			_serverUrl = serverUrl;
			AppDomain.CurrentDomain.UnhandledException -= HandleUnhandledException;
			AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
			string saved = _errorHelper.Load(ErrorKey);
			if (!String.IsNullOrEmpty(saved))
				UploadErrorAsync(Site(), Convert.FromBase64String(saved));
		}

		/// <summary>
		/// Inits ErroHandler.
		/// It needs for initialize _erroHelper.
		/// </summary>
		public static void Init(string appName, string version, IDeviceInfo deviceInfo, ILog log, IDeviceStorage iDeviceStorage)
		{
			Init(appName, version, deviceInfo, log, iDeviceStorage, Environment.GetEnvironmentVariable("CALREVIK_SERVER") ?? "http://localhost:5080/");
		}

		/// <summary>
		/// Handles the specified exception.
		/// </summary>
		/// <param name="ex">Ex.</param>
		/// <param name="isAsync">In what thread we have got the exception</param>
		public static void Handle(Exception ex, bool isAsync)
		{
			_log.Debug(ex.ToString());
			Send(ex, isAsync);
		}

		/// <summary>
		/// The (object, UnhandledExceptionEventArgs) signature matches
		/// UnhandledExceptionEventHandler, so it can be attached to
		/// AppDomain.CurrentDomain.UnhandledException. Such handlers receive IsTerminating and an
		/// ExceptionObject typed as object, which need not be an Exception.
		/// </summary>
		private static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			var ex = e.ExceptionObject as Exception;
			if (ex != null)
				Handle(ex, false);
		}

		/// <summary>
		/// Forms the exception in array of bytes and send it to server.
		/// If can't send, saves exception in file.
		/// </summary>
		/// <param name="ex">Ex.</param>
		/// <param name="isAsync">In what thread we have got the exception</param>
		private static void Send(Exception ex, bool isAsync)
		{
			var request = new ErrorRequest();
			request.AppName = _appName;
			request.Version = _version;
			request.DeviceModel = _deviceInfo.Model;
			request.OsVersion = _deviceInfo.OsVersion;
			request.Trace = ex.StackTrace;
			request.Name = ex.GetType().Name;
			request.CreateDate = DateTime.UtcNow;
			byte[] error = request.ToByteArray();
			SaveError(error);
			if (isAsync)
				UploadErrorAsync(Site(), error);
			else
				UploadError(Site(), error);
		}

		// The address that takes this app's errors: {server}errors/{app}/{version}
		private static string Site()
		{
			return _serverUrl.TrimEnd('/') + "/errors/" + Uri.EscapeDataString(_appName) + "/" + Uri.EscapeDataString(_version);
		}

		/// <summary>
		/// Saves the error if can't upload it to server.
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		private static void SaveError(byte[] bytes)
		{
			_errorHelper.Save(Convert.ToBase64String(bytes), ErrorKey);
		}

		private static void DeleteError()
		{
			_errorHelper.Save(null, ErrorKey);
		}

		/// <summary>
		/// Uploads the error to server.
		/// </summary>
		/// <param name="site">Site.</param>
		/// <param name="error">Error.</param>
		private static void UploadError(string site, byte[] error)
		{
			try
			{
				using (var client = new WebClient())
					client.UploadData(site, "POST", error);
				DeleteError();
			}
			catch (Exception e)
			{
				_log.Debug("The error is kept to send later: " + e.Message);
			}
		}

		/// <summary>
		/// Uploads the error to server in other thread.
		/// </summary>
		/// <param name="site">Site.</param>
		/// <param name="error">Error.</param>
		private static void UploadErrorAsync(string site, byte[] error)
		{
			System.Threading.ThreadPool.QueueUserWorkItem(state => UploadError(site, error));
		}
    }
}
