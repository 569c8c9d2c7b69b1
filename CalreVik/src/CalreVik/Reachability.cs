/*
 * Reachability reports connectivity only through Action<bool> callbacks, since all three methods
 * return void, so callers continue their work inside the callback. IsReachable takes an explicit
 * host, while CanReachHost and CanReachHostSilent take only the callback. The class also holds a
 * fixed host constant, an attempt timeout and one static LoadingView shared by all checks.
 */
namespace CalreVik
{
    using System;
    using System.Net.NetworkInformation;
    using MonoTouch.Foundation;
    using MonoTouch.SystemConfiguration;
    using MonoTouch.UIKit;

    public static class Reachability
    {
        //main host in is checking
        private const string HOST = "http://www.google.com";

        //the time it takes for an attempt to connect
        private const int Timeout = 6000; 

        //it needs to shows while test connect
        private static LoadingView loading = null;

        //use this method as generic method
        //this doesn't use any views. it just test the connection
        public static void IsReachable(string host, Action<bool> callback)
        {
        }

        //this method use for check connection and show loading view if need(after 5 second of checking connection)
        public static void CanReachHost(Action<bool> callback)
        {
        }

        //this method use for silent check network connection
        public static void CanReachHostSilent(Action<bool> callback)
        {
        }
    }
}
