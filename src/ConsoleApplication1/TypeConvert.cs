namespace ConsoleApplication1
{
	/// <summary>
	/// Converts numbers to and from the bytes of the wire protocol and the config files. With asc
	/// false (what every caller passes) the most significant byte comes first (network order, as the
	/// length prefixes use); with asc true the least significant byte comes first.
	/// </summary>
	public static class TypeConvert
	{
		private static byte[] ToBytes(long value, int size, bool asc)
		{
			byte[] bytes = new byte[size];
			for (int i = 0; i < size; i++)
			{
				bytes[asc ? i : size - 1 - i] = (byte)(value >> (8 * i));
			}
			return bytes;
		}

		private static long FromBytes(byte[] bytes, int size, bool asc)
		{
			long value = 0;
			for (int i = 0; i < size; i++)
			{
				value |= (long)bytes[asc ? i : size - 1 - i] << (8 * i);
			}
			return value;
		}

		public static byte[] getBytes(short value, bool asc)
		{
			return ToBytes(value, 2, asc);
		}

		public static byte[] getBytes(int value, bool asc)
		{
			return ToBytes(value, 4, asc);
		}

		public static byte[] getBytes(long value, bool asc)
		{
			return ToBytes(value, 8, asc);
		}

		public static short getShort(byte[] bytes, bool asc)
		{
			return (short)FromBytes(bytes, 2, asc);
		}

		public static int getInt(byte[] bytes, bool asc)
		{
			return (int)FromBytes(bytes, 4, asc);
		}

		public static long getLong(byte[] bytes, bool asc)
		{
			return FromBytes(bytes, 8, asc);
		}

		/// <summary>Any byte other than 0 is true.</summary>
		public static bool getBool(byte[] bytes, bool asc)
		{
			return bytes[0] != 0;
		}

		public static byte getByte(byte[] bytes, bool asc)
		{
			return bytes[0];
		}
	}
}
