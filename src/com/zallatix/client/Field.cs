using com.zallatix.blob;
namespace com.zallatix.client {

	public class Field: Blobable {
		const int DEFAULT_ORIENTATION = Framework.ORIENTATION_SE;

		public string name;
		public int x;
		public int y;
		public int w;
		public object tool;
		public int initialOrientation = DEFAULT_ORIENTATION;
		public int initialMask = 0;

		public Field() : base() {
		}

		public Field(BlobInputStream z) : this() {
			read(z);
		}

		public void write(BlobOutputStream z) {
			z.writeUTF(name);
			z.writeInt(x);
			z.writeInt(y);
			z.writeInt(w);
			// Orientation and mask are written only when either differs from the defaults; read
			// takes the stop marker in that slot as the end and keeps the defaults.
			if (initialOrientation != DEFAULT_ORIENTATION || initialMask != 0) {
				z.writeInt(initialOrientation);
				z.writeInt(initialMask);
			}
			z.writeStop();
		}

		public void read(BlobInputStream z) {
			name = z.readUTF();
			x = z.readInt();
			y = z.readInt();
			w = z.readInt();
			int orientation = z.readInt();
			if (orientation == (int) Blobable.BlobMarkers.STOP_MARKER) {
				return;
			}
			initialOrientation = orientation;
			initialMask = z.readInt();
			z.readStop();
		}
	}

}
