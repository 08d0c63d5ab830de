// Stand-in for UnityOSC's OSCPacket: one OSC 1.0 message (address pattern and arguments), with the
// binary encoding and decoding of the OSC 1.0 specification.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityOSC
{
	/// <summary>
	/// One OSC message. Arguments are int (tag i), float (f), string (s) or byte[] (b, decode only).
	/// All numbers are big-endian and every field is padded with zero bytes to a multiple of 4.
	/// </summary>
	public sealed class OSCPacket
	{
		public string Address { get; }
		public List<object> Data { get; }

		internal OSCPacket(string address, List<object> data)
		{
			Address = address;
			Data = data;
		}

		internal byte[] Encode()
		{
			var tags = new StringBuilder(",");
			var body = new List<byte>();
			foreach (object arg in Data)
			{
				switch (arg)
				{
					case int i: tags.Append('i'); body.AddRange(BigEndian(BitConverter.GetBytes(i))); break;
					case float f: tags.Append('f'); body.AddRange(BigEndian(BitConverter.GetBytes(f))); break;
					case string s: tags.Append('s'); AddString(body, s); break;
					default:
						throw new ArgumentException("OSC argument of type " + (arg == null ? "null" : arg.GetType().Name)
							+ " is not supported; use int, float or string.");
				}
			}
			var packet = new List<byte>();
			AddString(packet, Address);
			AddString(packet, tags.ToString());
			packet.AddRange(body);
			return packet.ToArray();
		}

		/// <summary>
		/// Appends the messages of one datagram to <paramref name="into"/>: a message, or the messages of a
		/// bundle (and of nested bundles) in the order they are written. Throws FormatException if malformed.
		/// </summary>
		internal static void Decode(byte[] buf, int start, int length, List<OSCPacket> into)
		{
			int end = start + length;
			int pos = start;
			if (length == 0 || length % 4 != 0)
				throw new FormatException("OSC packet size " + length + " is not a positive multiple of 4.");
			string address = ReadString(buf, ref pos, end);
			if (address == "#bundle")
			{
				pos += 8; // time tag: the messages are delivered on arrival
				while (pos < end)
				{
					int size = ReadInt(buf, ref pos, end);
					if (size < 0 || size > end - pos)
						throw new FormatException("OSC bundle element size " + size + " runs past the packet.");
					Decode(buf, pos, size, into);
					pos += size;
				}
				return;
			}
			if (!address.StartsWith("/"))
				throw new FormatException("OSC address \"" + address + "\" does not start with '/'.");

			var data = new List<object>();
			// Senders older than OSC 1.0 may leave out the type tag string; then there are no arguments.
			if (pos < end && buf[pos] == (byte)',')
			{
				string tags = ReadString(buf, ref pos, end);
				for (int t = 1; t < tags.Length; t++)
				{
					switch (tags[t])
					{
						case 'i': data.Add(ReadInt(buf, ref pos, end)); break;
						case 'f':
							Need(pos, 4, end);
							data.Add(BitConverter.ToSingle(BigEndian(Slice(buf, pos, 4)), 0));
							pos += 4;
							break;
						case 's': data.Add(ReadString(buf, ref pos, end)); break;
						case 'b':
							int n = ReadInt(buf, ref pos, end);
							if (n < 0) throw new FormatException("OSC blob size " + n + " is negative.");
							Need(pos, n, end);
							data.Add(Slice(buf, pos, n));
							pos += Pad4(n);
							break;
						default:
							throw new FormatException("OSC type tag '" + tags[t] + "' is not supported.");
					}
				}
			}
			into.Add(new OSCPacket(address, data));
		}

		public override string ToString()
		{
			var sb = new StringBuilder(Address);
			foreach (object arg in Data)
				sb.Append(' ').Append(arg is byte[] b ? "<blob " + b.Length + " bytes>" : arg);
			return sb.ToString();
		}

		static int Pad4(int n) => (n + 3) & ~3;

		static void Need(int pos, int n, int end)
		{
			if (n > end - pos) throw new FormatException("OSC packet ends inside an argument.");
		}

		static byte[] Slice(byte[] buf, int pos, int n)
		{
			var b = new byte[n];
			Array.Copy(buf, pos, b, 0, n);
			return b;
		}

		static byte[] BigEndian(byte[] b)
		{
			if (BitConverter.IsLittleEndian) Array.Reverse(b);
			return b;
		}

		static int ReadInt(byte[] buf, ref int pos, int end)
		{
			Need(pos, 4, end);
			int v = BitConverter.ToInt32(BigEndian(Slice(buf, pos, 4)), 0);
			pos += 4;
			return v;
		}

		static string ReadString(byte[] buf, ref int pos, int end)
		{
			int zero = Array.IndexOf(buf, (byte)0, pos, end - pos);
			if (zero < 0) throw new FormatException("OSC string is not terminated.");
			string s = Encoding.UTF8.GetString(buf, pos, zero - pos);
			pos += Pad4(zero - pos + 1);
			return s;
		}

		static void AddString(List<byte> into, string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s);
			into.AddRange(b);
			for (int i = Pad4(b.Length + 1) - b.Length; i > 0; i--) into.Add(0);
		}
	}
}
