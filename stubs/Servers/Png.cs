// Stand-in for the game's web servers and master server (not the real ones): the blank image
// answered for every .png path (house ad images, the news image).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Servers
{
    public static class Png
    {
        public static readonly byte[] Blank = Build(4, 4);

        // An 8-bit RGB image, all white: signature, IHDR, one zlib IDAT, IEND.
        public static byte[] Build(int width, int height)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0); // filter: none
                for (int x = 0; x < width * 3; x++) raw.WriteByte(255);
            }
            var packed = new MemoryStream();
            using (var zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
                raw.WriteTo(zlib);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            WriteInt(header, (uint)width);
            WriteInt(header, (uint)height);
            header.Write(new byte[] { 8, 2, 0, 0, 0 }); // depth 8, RGB, deflate, no filter set, no interlace
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream png, string type, byte[] content)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteInt(png, (uint)content.Length);
            png.Write(typeBytes);
            png.Write(content);
            uint crc = Crc32(0xFFFFFFFFu, typeBytes);
            WriteInt(png, Crc32(crc, content) ^ 0xFFFFFFFFu);
        }

        private static void WriteInt(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        }

        // CRC-32 (polynomial 0xEDB88320) as the PNG format defines it; callers pre- and post-invert.
        private static uint Crc32(uint crc, byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return crc;
        }
    }
}
