using System;
using System.IO;
using System.Text;

namespace com.zallatix.blob {

	/// <summary>
	/// Writes big-endian ints and floats, one-byte booleans and strings as a 16-bit byte count
	/// followed by their UTF-8 bytes. Each write lands in the stream at once.
	/// </summary>
	public class BlobOutputStream {
		private Stream s;

		public BlobOutputStream(Stream s) {
			this.s = s;
		}

		public void writeInt(int v) {
			writeBytes(new byte[] { (byte) (v >> 24), (byte) (v >> 16), (byte) (v >> 8), (byte) v });
		}

		public void writeBoolean(bool b) {
			s.WriteByte(b ? (byte) 1 : (byte) 0);
		}

		public void writeFloat(float f) {
			writeInt(BitConverter.ToInt32(BitConverter.GetBytes(f), 0));
		}

		public void writeUTF(string t) {
			byte[] b = Encoding.UTF8.GetBytes(t);
			if (b.Length > 0xFFFF) abort();
			s.WriteByte((byte) (b.Length >> 8));
			s.WriteByte((byte) b.Length);
			writeBytes(b);
		}

		public void writeStop() {
			writeInt((int) Blobable.BlobMarkers.STOP_MARKER);
		}

		public void abort() {
			throw new InvalidDataException("genogram data cannot be written");
		}

		internal void writeBytes(byte[] b) {
			s.Write(b, 0, b.Length);
		}
	}

}
