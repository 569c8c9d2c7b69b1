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
		private DateTime _createDate;

		/// <summary>
		/// Name of the aplication.
		/// </summary>
		public string AppName
            {
                set
                {
                    _appName = value;
                }
            }


		/// <summary>
		/// Version of the aplication.
		/// </summary>
		public string Version
            {
                set
                {
                    _version = value;
                }
            }


		/// <summary>
		/// Model of device.
		/// </summary>
		public string DeviceModel
            {
                set
                {
                    _deviceModel = value;
                }
            }


		/// <summary>
		/// Version of device os.
		/// </summary>
		public string OsVersion
            {
                set
                {
                    _osVersion = value;
                }
            }


		/// <summary>
		/// StackTrace.
		/// </summary>
		public string Trace
            {
                set
                {
                    _trace = value;
                }
            }


		/// <summary>
		/// Name of the exception.
		/// </summary>
		public string Name
            {
                set
                {
                    _name = value;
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
                    _createDate = value;
                }
            }

		/// <summary>
		/// The report in the Protocol Buffers wire format: fields 1 to 6 are the strings (app name,
		/// version, device model, OS version, trace, exception name), field 7 the create date in
		/// milliseconds since 1970-01-01 UTC. An unset string is left out.
		/// </summary>
		public byte[] ToByteArray()
		{
			using (var buffer = new MemoryStream())
			{
				WriteString(buffer, 1, _appName);
				WriteString(buffer, 2, _version);
				WriteString(buffer, 3, _deviceModel);
				WriteString(buffer, 4, _osVersion);
				WriteString(buffer, 5, _trace);
				WriteString(buffer, 6, _name);
				WriteInt64(buffer, 7, (long)(_createDate.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
				return buffer.ToArray();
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
			if (value == null)
				return;
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
			WriteTag(buffer, tag, WireType.LengthDelimited);
			WriteRawVarint32(buffer, (uint)bytes.Length);
			buffer.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// In Protocol Buffers a negative int64 written as a plain varint takes ten bytes, because
		/// it is treated as a 64-bit unsigned value.
		/// </summary>
		private void WriteInt64(Stream buffer, uint tag, long value)
		{
			WriteTag(buffer, tag, WireType.Varint);
			WriteRawVarint64(buffer, (ulong)value);
		}

		private void WriteTag(Stream buffer, uint tag, WireType type)
		{
			WriteRawVarint32(buffer, (tag << 3) | (uint)type);
		}

		/// <summary>
		/// The 32-bit and 64-bit variants differ only in input width: a uint needs at most five
		/// varint bytes and a ulong at most ten.
		/// </summary>
		private void WriteRawVarint32(Stream buffer, uint value)
		{
			WriteRawVarint64(buffer, value);
		}

		private void WriteRawVarint64(Stream buffer, ulong value)
		{
			while (value > 0x7F)
			{
				buffer.WriteByte((byte)((value & 0x7F) | 0x80));
				value >>= 7;
			}
			buffer.WriteByte((byte)value);
		}
    }  
}
