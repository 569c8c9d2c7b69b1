// Stand-in for the iOS host: MonoTouch.Foundation (objects, run loop with a console-driven clock,
// timers, user defaults kept in a file, notifications). Not the real platform.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace MonoTouch.Foundation
{
	public delegate void NSAction ();

	[AttributeUsage (AttributeTargets.Class)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute () {}
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; set; }
	}

	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field)]
	public class OutletAttribute : Attribute
	{
	}

	public class NSObject : IDisposable
	{
		public NSObject () {}
		public NSObject (IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; protected set; }

		public void InvokeOnMainThread (NSAction action) { NSRunLoop.Invoke (action); }
		public void BeginInvokeOnMainThread (NSAction action) { NSRunLoop.Invoke (action); }

		public void Dispose () { Dispose (true); }
		protected virtual void Dispose (bool disposing) {}
	}

	public class NSString : NSObject
	{
		readonly string value;
		public NSString (string value) { this.value = value; }
		public override string ToString () { return value; }
		public override bool Equals (object obj) { return obj is NSString s && s.value == value; }
		public override int GetHashCode () { return value == null ? 0 : value.GetHashCode (); }
		public static implicit operator string (NSString s) { return s == null ? null : s.value; }
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string url) { AbsoluteString = url; }
		public string AbsoluteString { get; private set; }
		public override string ToString () { return AbsoluteString; }
	}

	public class NSError : NSObject
	{
	}

	public class NSIndexPath : NSObject
	{
		public int Row { get; private set; }
		public int Section { get; private set; }
		public static NSIndexPath FromRowSection (int row, int section) { return new NSIndexPath { Row = row, Section = section }; }
		public override bool Equals (object obj) { return obj is NSIndexPath p && p.Row == Row && p.Section == Section; }
		public override int GetHashCode () { return Row * 397 + Section; }
		public override string ToString () { return Section + "," + Row; }
	}

	public class NSSet : NSObject
	{
		readonly object[] items;
		public NSSet (params object[] items) { this.items = items; }
		public object AnyObject { get { return items.FirstOrDefault (); } }
		public object[] Items { get { return items; } }
	}

	/// <summary>
	/// The main loop of the stand-in: work handed to the main thread and the timers, on a clock that
	/// only moves when the device console (or a test) advances it.
	/// </summary>
	public static class NSRunLoop
	{
		static readonly ConcurrentQueue<NSAction> queue = new ConcurrentQueue<NSAction> ();
		static readonly List<NSTimer> timers = new List<NSTimer> ();
		static Thread mainThread;

		public static double Now { get; private set; }

		/// <summary>The thread that runs the main loop; without one, work runs where it is handed on.</summary>
		public static void MakeCurrentThreadMain () { mainThread = Thread.CurrentThread; }

		internal static void Invoke (NSAction action)
		{
			if (mainThread == null || Thread.CurrentThread == mainThread)
				action ();
			else
				queue.Enqueue (action);
		}

		internal static void Add (NSTimer timer) { lock (timers) timers.Add (timer); }

		/// <summary>Runs the work handed to the main thread, waiting up to idleMs for more to arrive.</summary>
		public static void Pump (int idleMs = 0)
		{
			var idleSince = DateTime.UtcNow;
			while (true) {
				NSAction a;
				if (queue.TryDequeue (out a)) {
					a ();
					idleSince = DateTime.UtcNow;
				} else if ((DateTime.UtcNow - idleSince).TotalMilliseconds >= idleMs)
					return;
				else
					Thread.Sleep (10);
			}
		}

		/// <summary>Lets time pass: timers fire in order of their fire time.</summary>
		public static void Advance (double seconds)
		{
			double end = Now + seconds;
			while (true) {
				Pump ();
				NSTimer next;
				lock (timers) {
					timers.RemoveAll (t => !t.IsValid);
					next = timers.OrderBy (t => t.FireTime).FirstOrDefault (t => t.FireTime <= end + 1e-9);
				}
				if (next == null)
					break;
				Now = Math.Max (Now, next.FireTime);
				next.Fire ();
			}
			Now = end;
			Pump ();
		}
	}

	public class NSTimer : NSObject
	{
		readonly double interval;
		readonly bool repeats;
		readonly NSAction action;

		NSTimer (double seconds, bool repeats, NSAction action)
		{
			interval = seconds;
			this.repeats = repeats;
			this.action = action;
			IsValid = true;
			FireTime = NSRunLoop.Now + seconds;
			NSRunLoop.Add (this);
		}

		public bool IsValid { get; private set; }
		internal double FireTime { get; private set; }

		public static NSTimer CreateScheduledTimer (double seconds, NSAction action) { return new NSTimer (seconds, false, action); }
		public static NSTimer CreateRepeatingScheduledTimer (double seconds, NSAction action) { return new NSTimer (seconds, true, action); }

		public void Invalidate () { IsValid = false; }

		internal void Fire ()
		{
			if (repeats)
				FireTime += interval;
			else
				IsValid = false;
			action ();
		}
	}

	/// <summary>Kept in a file under the Personal folder, as the device keeps its defaults.</summary>
	public class NSUserDefaults : NSObject
	{
		static NSUserDefaults standard;
		readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		static string FilePath {
			get { return Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), ".userdefaults"); }
		}

		public static NSUserDefaults StandardUserDefaults {
			get {
				if (standard == null) {
					standard = new NSUserDefaults ();
					if (File.Exists (FilePath))
						foreach (var line in File.ReadAllLines (FilePath)) {
							int i = line.IndexOf ('\t');
							if (i > 0)
								standard.values [Unescape (line.Substring (0, i))] = Unescape (line.Substring (i + 1));
						}
				}
				return standard;
			}
		}

		/// <summary>Forgets the loaded values so the next use reads the file again, as after a restart.</summary>
		public static void ResetStandardUserDefaults () { standard = null; }

		public string StringForKey (string key)
		{
			lock (values) {
				string v;
				return values.TryGetValue (key, out v) ? v : null;
			}
		}

		public void SetString (string value, string key)
		{
			lock (values) {
				if (value == null)
					values.Remove (key);
				else
					values [key] = value;
				Synchronize ();
			}
		}

		public void RemoveObject (string key) { SetString (null, key); }

		public bool Synchronize ()
		{
			lock (values) {
				Directory.CreateDirectory (Path.GetDirectoryName (FilePath));
				File.WriteAllLines (FilePath, values.Select (kv => Escape (kv.Key) + "\t" + Escape (kv.Value)));
			}
			return true;
		}

		static string Escape (string s) { return s.Replace ("\\", "\\\\").Replace ("\n", "\\n").Replace ("\t", "\\t"); }
		static string Unescape (string s) { return s.Replace ("\\t", "\t").Replace ("\\n", "\n").Replace ("\\\\", "\\"); }
	}

	public class NSNotification : NSObject
	{
		public NSNotification (string name, NSObject obj) { Name = name; Object = obj; }
		public string Name { get; private set; }
		public NSObject Object { get; private set; }
	}

	public class NSNotificationCenter : NSObject
	{
		public static readonly NSNotificationCenter DefaultCenter = new NSNotificationCenter ();
		readonly List<Tuple<string, Action<NSNotification>, NSObject>> observers = new List<Tuple<string, Action<NSNotification>, NSObject>> ();

		public NSObject AddObserver (NSString name, Action<NSNotification> notify)
		{
			var token = new NSObject ();
			observers.Add (Tuple.Create ((string)name, notify, token));
			return token;
		}

		public void RemoveObserver (NSObject token) { observers.RemoveAll (o => o.Item3 == token); }

		public void PostNotificationName (string name, NSObject obj)
		{
			var n = new NSNotification (name, obj);
			foreach (var o in observers.Where (o => o.Item1 == name).ToList ())
				o.Item2 (n);
		}
	}
}

// Only imported by the app: the namespace is all there is.
namespace MonoTouch.ObjCRuntime { public static class ImportedNamespace {} }
// Only imported by the app: the namespace is all there is.
namespace MonoTouch.CoreFoundation { public static class ImportedNamespace {} }
// Only imported by the app: the namespace is all there is.
namespace MonoTouch.CoreImage { public static class ImportedNamespace {} }
// Only imported by the app: the namespace is all there is.
namespace MonoTouch.Twitter { public static class ImportedNamespace {} }
// Only imported by the app: the namespace is all there is.
namespace MonoTouch.SystemConfiguration { public static class ImportedNamespace {} }
// Only imported by the app: the namespace is all there is.
namespace System.Json { public static class ImportedNamespace {} }

namespace MonoTouch.Foundation
{
	public class NSDictionary : NSObject
	{
	}

	public class NSBundle : NSObject
	{
		public static readonly NSBundle MainBundle = new NSBundle ();
	}
}

namespace System.Net
{
	/// <summary>Mono's certificate policy interface, which this runtime no longer has.</summary>
	public interface ICertificatePolicy
	{
		bool CheckValidationResult (ServicePoint srvPoint, System.Security.Cryptography.X509Certificates.X509Certificate certificate, WebRequest request, int certificateProblem);
	}
}
