using System;
using System.IO;
using System.Text;

namespace com.zallatix.blob {

	/// <summary>
	/// Reads what BlobOutputStream writes: big-endian ints and floats, one-byte booleans and
	/// length-prefixed UTF-8 strings. Reading past the end throws.
	/// </summary>
	public class BlobInputStream {
		private Stream s;

		public BlobInputStream(Stream s) {
			this.s = s;
		}

		public int readInt() {
			byte[] b = readBytes(4);
			return b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3];
		}

		public bool readBoolean() {
			return readBytes(1)[0] != 0;
		}

		public float readFloat() {
			return BitConverter.ToSingle(BitConverter.GetBytes(readInt()), 0);
		}

		public string readUTF() {
			byte[] n = readBytes(2);
			return Encoding.UTF8.GetString(readBytes(n[0] << 8 | n[1]));
		}

		/// <summary>
		/// Throws unless the next int is the stop marker.
		/// </summary>
		public void readStop() {
			if (readInt() != (int) Blobable.BlobMarkers.STOP_MARKER) abort();
		}

		public void abort() {
			throw new InvalidDataException("unexpected genogram data");
		}

		internal byte[] readBytes(int n) {
			if (n < 0) abort();
			byte[] b = new byte[n];
			for (int i = 0; i < n; ) {
				int k = s.Read(b, i, n - i);
				if (k <= 0) throw new EndOfStreamException();
				i += k;
			}
			return b;
		}
	}

}
