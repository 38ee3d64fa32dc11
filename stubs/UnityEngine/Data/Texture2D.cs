// Engine stand-in (not Unity): Texture, Texture2D (a blank image whose EncodeToPNG gives a valid black PNG) and TextureFormat.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		int m_Width, m_Height;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { m_Width = width; m_Height = height; }

		// There is no screen to read: the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			int w = System.Math.Max(1, m_Width), h = System.Math.Max(1, m_Height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
			ihdr[8] = 8; ihdr[9] = 2; // 8-bit RGB
			Chunk(png, "IHDR", ihdr);
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + 3 * w]; // filter byte 0, then black pixels
				for (int y = 0; y < h; y++) zs.Write(row, 0, row.Length);
			}
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			byte[] crc = new byte[4];
			BigEndian(crc, 0, Crc32.Update(Crc32.Update(0, head, 4, 4), data, 0, data.Length));
			s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(crc, 0, 4);
		}
	}
}
