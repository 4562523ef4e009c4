// Stand-in of the game's server: the blank placeholder image it serves for the cross-promotion
// entry (a plain white PNG made in code).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
	public static class PlaceholderPng
	{
		static uint[] crcTable;

		/// <summary>
		/// A white, opaque RGBA PNG of the given size.
		/// </summary>
		public static byte[] Make (int width, int height)
		{
			MemoryStream png = new MemoryStream ();
			png.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

			byte[] header = new byte[13];
			WriteBigEndian (header, 0, (uint) width);
			WriteBigEndian (header, 4, (uint) height);
			header [8] = 8;   // bits per channel
			header [9] = 6;   // RGBA
			Chunk (png, "IHDR", header);

			MemoryStream pixels = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (pixels, CompressionLevel.Optimal, true)) {
				byte[] row = new byte[1 + width * 4];
				for (int i = 1; i < row.Length; i++) {
					row [i] = 255;
				}
				for (int y = 0; y < height; y++) {
					z.Write (row, 0, row.Length);
				}
			}
			Chunk (png, "IDAT", pixels.ToArray ());
			Chunk (png, "IEND", new byte[0]);

			return png.ToArray ();
		}

		static void Chunk (Stream s, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteBigEndian (length, 0, (uint) data.Length);
			s.Write (length, 0, 4);

			byte[] typeAndData = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes (type, 0, 4, typeAndData, 0);
			Array.Copy (data, 0, typeAndData, 4, data.Length);
			s.Write (typeAndData, 0, typeAndData.Length);

			byte[] crc = new byte[4];
			WriteBigEndian (crc, 0, Crc (typeAndData));
			s.Write (crc, 0, 4);
		}

		static void WriteBigEndian (byte[] b, int at, uint v)
		{
			b [at] = (byte) (v >> 24);
			b [at + 1] = (byte) (v >> 16);
			b [at + 2] = (byte) (v >> 8);
			b [at + 3] = (byte) v;
		}

		static uint Crc (byte[] data)
		{
			if (crcTable == null) {
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++) {
					uint c = n;
					for (int k = 0; k < 8; k++) {
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					}
					table [n] = c;
				}
				crcTable = table;
			}

			uint crc = 0xFFFFFFFFu;
			foreach (byte b in data) {
				crc = crcTable [(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return crc ^ 0xFFFFFFFFu;
		}
	}
}
