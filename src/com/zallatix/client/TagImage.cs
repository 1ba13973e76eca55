using com.zallatix.blob;

namespace com.zallatix.client
{
  /// <summary> A TagImage is a named image that can be written to and read from
  /// a document stream.
  /// </summary>
  public class TagImage : Blobable
  {
    public const int SIZE = 16;

    public System.String name;

    /// <summary> The bitmap data for this tag image.
    /// </summary>
    public Blob image;

    public TagImage()
      : base()
    {
    }

    /// <summary> Create a tag image from an input stream.
    /// 
    /// </summary>
    /// <param name="z">the input stream
    /// </param>
    public TagImage(BlobInputStream z)
      : base()
    {
      read(z);
    }

    /// <summary> Write a tag image to an output stream.
    /// 
    /// </summary>
    /// <param name="z">the output stream
    /// </param>
    public void  write(BlobOutputStream z)
    {
      // The order image, name, stop must match read exactly.
      image.write(z);
      z.writeUTF(name);
      z.writeStop();
    }

    /// <summary> Read a tag image from an input stream.
    /// 
    /// </summary>
    /// <param name="z">the input stream
    /// </param>
    public void  read(BlobInputStream z)
    {
      image = new Blob(z);
      name = z.readUTF();
      z.readStop();
    }
  }
}
