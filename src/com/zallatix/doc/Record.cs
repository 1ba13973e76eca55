/*
 * Snapshot of an element: its handle, element index, selection state and serialized details. read
 * and write use that same field order, followed by a stop marker.
 */
namespace com.zallatix.doc {

using com.zallatix.blob;

public class Record : Blobable {
	public int handle;
	public int elementIndex;
	public bool isSelected;
	public Blob details;
	
	public Record(Element f) {
		// If capturing fails, the fields not yet assigned keep their defaults, and details may
		// stay null.
		try {
			this.handle = f.getHandle();
			this.elementIndex = f.getElementIndex();
			this.isSelected = f.isSelected();
			this.details = f.toBlob();
		} catch(System.Exception) {
		}
	}		
	
	public Record(BlobInputStream z) {
		read(z);
	}

	public void read(BlobInputStream z) {
		handle = z.readInt();
		elementIndex = z.readInt();
		isSelected = z.readBoolean();
		details = new Blob(z);
		z.readStop();
	}

	public void write(BlobOutputStream z) {
		z.writeInt(handle);
		z.writeInt(elementIndex);
		z.writeBoolean(isSelected);
		details.write(z);
		z.writeStop();
	}
}
}
