/*
 * ErrorRequest holds one error report (app name and version, device model, OS version, trace,
 * exception name and creation date) behind setter properties. It also has private helpers that
 * write strings, 64-bit integers, field tags and raw varints to a Stream, and its WireType enum
 * carries the Protocol Buffers wire-type numbers that WriteTag takes alongside a tag.
 */
namespace Calvalin.Common
{
    using System;
    using System.IO;

    /// <summary>
	/// A class representing an instance of a server side error.
	/// </summary>
  	public class ErrorRequest
	{
  		private string _appName;
		private string _deviceModel;
		private string _osVersion;
		private string _version;
		private string _trace;
		private string _name;

		/// <summary>
		/// Name of the aplication.
		/// </summary>
		public string AppName
            {
                set
                {
                }
            }


		/// <summary>
		/// Version of the aplication.
		/// </summary>
		public string Version
            {
                set
                {
                }
            }


		/// <summary>
		/// Model of device.
		/// </summary>
		public string DeviceModel
            {
                set
                {
                }
            }


		/// <summary>
		/// Version of device os.
		/// </summary>
		public string OsVersion
            {
                set
                {
                }
            }


		/// <summary>
		/// StackTrace.
		/// </summary>
		public string Trace
            {
                set
                {
                }
            }


		/// <summary>
		/// Name of the exception.
		/// </summary>
		public string Name
            {
                set
                {
                }
            }


		/// <summary>
		/// Gets or sets the create date. That means date when we got the exception.
		/// </summary>
		/// <value>The date.</value>
		public DateTime CreateDate
            {
                set
                {
                }
            }

		/// <summary>
		/// These are the Protocol Buffers wire types; in that format a field key is (field number
		/// &lt;&lt; 3) | wire type, so field 2 sent LengthDelimited gives 2 &lt;&lt; 3 | 2 = 18.
		/// The uint base matches the uint tags the helpers take.
		/// </summary>
		public enum WireType : uint
		{
			/// <summary>
			/// Varint encoding stores 7 bits per byte, with the high bit set on every byte but the
			/// last, so 300 becomes 0xAC 0x02.
			/// </summary>
			Varint = 0,
			Fixed64 = 1,
			LengthDelimited = 2,
			StartGroup = 3,
			EndGroup = 4,
			Fixed32 = 5
		}

		private void WriteString(Stream buffer, uint tag, string value)
		{
		}

		/// <summary>
		/// In Protocol Buffers a negative int64 written as a plain varint takes ten bytes, because
		/// it is treated as a 64-bit unsigned value.
		/// </summary>
		private void WriteInt64(Stream buffer, uint tag, long value)
		{
		}

		private void WriteTag(Stream buffer, uint tag, WireType type)
		{
		}

		/// <summary>
		/// The 32-bit and 64-bit variants differ only in input width: a uint needs at most five
		/// varint bytes and a ulong at most ten.
		/// </summary>
		private void WriteRawVarint32(Stream buffer, uint value)
		{
		}

		private void WriteRawVarint64(Stream buffer, ulong value)
		{
		}
    }  
}
