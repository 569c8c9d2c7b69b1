// Stand-in for the call-back service that HttpRequestSender and the error reporter talk to: a
// small HttpListener console at CALREVIK_SERVER (default http://localhost:5080/). It issues SIDs,
// places calls against a balance, sells balance products, credits paid purchases, takes
// forwarding settings and error reports. Not the real service; everything is kept in memory.
using System;
using Google.Protobuf;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace CalreVik.Server
{
	public class Service
	{
		public const int StartBalance = 30;
		public const int CallCost = 10;

		readonly Dictionary<string, string> sids = new Dictionary<string, string> ();
		readonly Dictionary<string, int> balances = new Dictionary<string, int> ();
		readonly HashSet<string> receipts = new HashSet<string> ();
		readonly Dictionary<string, string> forwards = new Dictionary<string, string> ();
		readonly bool emptySids;
		public readonly List<byte[]> ErrorReports = new List<byte[]> ();

		public Service (bool emptySids) { this.emptySids = emptySids; }

		public int Balance (string login)
		{
			int b;
			return balances.TryGetValue (login ?? "", out b) ? b : StartBalance;
		}

		/// <summary>The string field of that number in a report (Protocol Buffers), or null.</summary>
		public static string ReportField (byte[] report, int number)
		{
			var input = new CodedInputStream (report);
			uint tag;
			while ((tag = input.ReadTag ()) != 0) {
				if (WireFormat.GetTagFieldNumber (tag) == number && WireFormat.GetTagWireType (tag) == WireFormat.WireType.LengthDelimited)
					return input.ReadString ();
				input.SkipLastField ();
			}
			return null;
		}

		/// <summary>Answers one request: path and query in, the text of the answer out.</summary>
		public string Answer (string path, Func<string, string> arg, byte[] body)
		{
			switch (path) {
			case "sid": {
				// A device id is 40 hex digits; anything else gets no SID.
				string device = arg ("device") ?? "";
				if (emptySids || !Regex.IsMatch (device, "^[0-9a-fA-F]{40}$"))
					return "";
				if (!sids.ContainsKey (device))
					sids [device] = (100000 + sids.Count * 7919 % 900000).ToString () + device.Substring (0, 4);
				return sids [device];
			}
			case "call": {
				string login = arg ("login") ?? "";
				int balance = Balance (login);
				if (string.IsNullOrEmpty (arg ("to")))
					return "error " + balance;
				if (balance < CallCost)
					return "nomoney " + balance;
				balances [login] = balance - CallCost;
				return "ok " + balances [login];
			}
			case "purchases":
				return "credits_100;100 монет;99 руб\ncredits_300;300 монет;249 руб\ncredits_500;500 монет;379 руб";
			case "provide": {
				string login = arg ("login") ?? "", receipt = arg ("receipt") ?? "";
				var m = Regex.Match (arg ("product") ?? "", @"^credits_(\d+)$");
				if (!m.Success || receipt == "" || !receipts.Add (receipt))
					return "error " + Balance (login);
				balances [login] = Balance (login) + int.Parse (m.Groups [1].Value);
				return "ok " + balances [login];
			}
			case "redirect": {
				string login = arg ("login") ?? "", forward = arg ("forward") ?? "";
				if (login == "" || forward == "")
					return "error";
				forwards [login] = forward;
				return "ok";
			}
			default:
				if (path.StartsWith ("errors/") && body != null) {
					ErrorReports.Add (body);
					Console.WriteLine ("error report: " + ReportField (body, 1) + " " + ReportField (body, 2) + " " + ReportField (body, 6));
					return "ok";
				}
				return null;
			}
		}
	}

	public static class Program
	{
		public static void Main (string[] args)
		{
			string prefix = Environment.GetEnvironmentVariable ("CALREVIK_SERVER") ?? "http://localhost:5080/";
			if (!prefix.EndsWith ("/"))
				prefix += "/";
			var service = new Service (args.Contains ("--empty-sid"));
			var listener = new HttpListener ();
			listener.Prefixes.Add (prefix);
			listener.Start ();
			Console.WriteLine ("call-back service stand-in listening at " + prefix);
			Serve (listener, service);
		}

		/// <summary>Answers the listener's requests, one at a time, until it is stopped.</summary>
		public static void Serve (HttpListener listener, Service service)
		{
			while (true) {
				var ctx = listener.GetContext ();
				string path = ctx.Request.Url.AbsolutePath.Trim ('/');
				byte[] body = null;
				if (ctx.Request.HasEntityBody)
					using (var ms = new MemoryStream ()) {
						ctx.Request.InputStream.CopyTo (ms);
						body = ms.ToArray ();
					}
				string answer = service.Answer (path, name => ctx.Request.QueryString [name], body);
				Console.WriteLine (ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + (body != null ? " (" + body.Length + " bytes)" : "") + " -> " + (answer ?? "404"));
				var bytes = Encoding.UTF8.GetBytes (answer ?? "not found");
				ctx.Response.StatusCode = answer == null ? 404 : 200;
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.OutputStream.Write (bytes, 0, bytes.Length);
				ctx.Response.Close ();
			}
		}
	}
}
