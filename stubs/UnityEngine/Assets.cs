// Stand-in for Unity's engine (UnityEngine), not the real library: asset types. The art is not here,
// so these are blank placeholders.
using System;
using System.Buffers;
using System.IO;
using System.IO.Compression;
using JpegLibrary;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	/// <summary>Its pixels are blank; EncodeToPNG and EncodeToJPG (through JpegLibrary) write a real PNG or JPEG of them, LoadImage takes the size of a PNG.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		/// <summary>
		/// Does nothing, so the pixels stay blank; Unity copies them from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public bool LoadImage(byte[] data)
		{
			// Only PNG data passes this check; width and height are read big-endian from header
			// bytes 16 to 23 and no pixels are decoded, while Unity also loads JPEG.
			if (data == null || data.Length < 24 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		public byte[] EncodeToPNG()
		{
			// Each row is a zero filter byte and width*3 zero bytes, so the PNG is always black
			// 8-bit RGB; Unity encodes the texture's real pixels.
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(new byte[width * 3], 0, width * 3); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Big(ihdr, 0, width); Big(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		public byte[] EncodeToJPG(int quality = 75)
		{
			var jpeg = new JpegEncoder();
			jpeg.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetLuminanceTable(JpegElementPrecision.Precision8Bit, 0), quality));
			jpeg.SetHuffmanTable(true, 0, JpegStandardHuffmanEncodingTable.GetLuminanceDCTable());
			jpeg.SetHuffmanTable(false, 0, JpegStandardHuffmanEncodingTable.GetLuminanceACTable());
			jpeg.AddComponent(1, 0, 0, 0, 1, 1);
			jpeg.SetInputReader(new BlankBlocks(width, height));
			var output = new ArrayBufferWriter<byte>();
			jpeg.SetOutput(output);
			jpeg.Encode();
			return output.WrittenSpan.ToArray();
		}
		/// <summary>The blank pixels, handed to the JPEG encoder block by block.</summary>
		class BlankBlocks : JpegBlockInputReader
		{
			readonly int w, h;
			public BlankBlocks(int w, int h) { this.w = w; this.h = h; }
			public override int Width { get { return w; } }
			public override int Height { get { return h; } }
			public override void ReadBlock(ref short blockRef, int componentIndex, int x, int y) { }
		}
		static void Big(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			Big(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (var b in new ArraySegment<byte>(head, 4, 4)) crc = Crc(crc, b);
			foreach (var b in data) crc = Crc(crc, b);
			var tail = new byte[4];
			Big(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		RenderTexture() { }
	}
}
