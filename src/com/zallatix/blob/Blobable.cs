namespace com.zallatix.blob
{
public interface Blobable
{
	void write(BlobOutputStream z);
	void read(BlobInputStream z);

	/// <summary>
	/// STOP_MARKER is the int that writeStop writes and readStop expects.
	/// </summary>
	public enum BlobMarkers { STOP_MARKER = 0 }
}
}
