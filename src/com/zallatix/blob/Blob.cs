using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace com.zallatix.blob {

	/// <summary>
	/// A block of stream data, kept as a zlib stream. Its text form is "Genogram{payload}", the
	/// payload holding 6 bits a character, least significant bit first.
	/// </summary>
	public class Blob {
		const string DIGITS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz#_";
		const string PREFIX = "Genogram";

		private MemoryStream data = new MemoryStream();
		/// <summary>
		/// The zlib bytes this blob was read from, written back as they were; null once written to.
		/// </summary>
		private byte[] packed;

		public Blob() {
		}

		/// <summary>
		/// Everything before the first '{' is a name and is ignored.
		/// </summary>
		public Blob(string s) : this(decode(s)) {
		}

		/// <summary>
		/// Reads a nested blob: a byte count, then that many bytes of a zlib stream.
		/// </summary>
		public Blob(BlobInputStream z) : this(z.readBytes(z.readInt())) {
		}

		/// <summary>
		/// An abort inside x.write ends the blob where it stood.
		/// </summary>
		public Blob(Blobable x) {
			try {
				x.write(getOutputStream());
			} catch (InvalidDataException) {
			}
		}

		private Blob(byte[] zlib) {
			packed = zlib;
			// The 2-byte zlib header goes before the deflate data; the Adler-32 after it is not read.
			using (DeflateStream d = new DeflateStream(new MemoryStream(zlib, 2, zlib.Length - 2), CompressionMode.Decompress)) {
				d.CopyTo(data);
			}
		}

		public BlobInputStream getInputStream() {
			return new BlobInputStream(new MemoryStream(data.ToArray()));
		}

		public BlobOutputStream getOutputStream() {
			packed = null;
			return new BlobOutputStream(data);
		}

		public void write(BlobOutputStream z) {
			byte[] b = pack();
			z.writeInt(b.Length);
			z.writeBytes(b);
		}

		public bool eq(Blob b) {
			if (b == null) return false;
			byte[] x = data.ToArray(), y = b.data.ToArray();
			if (x.Length != y.Length) return false;
			for (int i = 0; i < x.Length; i++) {
				if (x[i] != y[i]) return false;
			}
			return true;
		}

		public override string ToString() {
			return toString();
		}

		public string toString() {
			byte[] b = pack();
			StringBuilder s = new StringBuilder(PREFIX + "{");
			int bits = 0, n = 0;
			for (int i = 0; i < b.Length; i++) {
				bits |= b[i] << n;
				for (n += 8; n >= 6; n -= 6, bits >>= 6) {
					s.Append(DIGITS[bits & 63]);
				}
			}
			if (n > 0) s.Append(DIGITS[bits & 63]);
			return s.Append('}').ToString();
		}

		private static byte[] decode(string s) {
			int i = s.IndexOf('{');
			int j = s.IndexOf('}', i + 1);
			if (i < 0 || j < 0) throw new InvalidDataException("no genogram text");
			MemoryStream b = new MemoryStream();
			int bits = 0, n = 0;
			for (i++; i < j; i++) {
				int c = DIGITS.IndexOf(s[i]);
				if (c < 0) throw new InvalidDataException("bad genogram text");
				bits |= c << n;
				for (n += 6; n >= 8; n -= 8, bits >>= 8) {
					b.WriteByte((byte) bits);
				}
			}
			return b.ToArray();
		}

		/// <summary>
		/// Returns the zlib stream: header 78 9c, the deflate data, then the Adler-32 of the content.
		/// </summary>
		private byte[] pack() {
			if (packed != null) return packed;
			byte[] content = data.ToArray();
			MemoryStream b = new MemoryStream();
			b.WriteByte(0x78);
			b.WriteByte(0x9c);
			using (DeflateStream d = new DeflateStream(b, CompressionMode.Compress, true)) {
				d.Write(content, 0, content.Length);
			}
			uint s1 = 1, s2 = 0;
			foreach (byte c in content) {
				s1 = (s1 + c) % 65521;
				s2 = (s2 + s1) % 65521;
			}
			new BlobOutputStream(b).writeInt((int) (s2 << 16 | s1));
			return b.ToArray();
		}
	}

}
