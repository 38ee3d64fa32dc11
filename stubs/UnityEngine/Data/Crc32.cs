// Engine stand-in (not Unity): CRC-32, shared by Animator.StringToHash and the PNG writer of Texture2D.
namespace UnityEngine
{
	internal static class Crc32
	{
		static readonly uint[] s_Table = MakeTable();

		static uint[] MakeTable()
		{
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			return t;
		}

		public static uint Update(uint crc, byte[] data, int offset, int count)
		{
			uint c = ~crc;
			for (int i = offset; i < offset + count; i++) c = s_Table[(c ^ data[i]) & 0xFF] ^ (c >> 8);
			return ~c;
		}

		public static uint Of(byte[] data) { return Update(0, data, 0, data.Length); }
	}
}
