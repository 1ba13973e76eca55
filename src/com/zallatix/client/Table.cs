using com.zallatix.util;
using com.zallatix.blob;

namespace com.zallatix.client
{
  /// <summary> A Table represents the tabular display of a record of a schema. It
  /// contains a list of field descriptors.
  /// 
  /// </summary>
  public class Table:GVector, Blobable
  {

    public Table()
      : base()
    {
    }

    /// <summary> Create a table from an input stream.
    /// 
    /// </summary>
    /// <param name="z">the input stream
    /// </param>
    public Table(BlobInputStream z):base()
    {
      read(z);
    }

    /// <summary> Write a table to an output stream by sorting its fields into left to
    /// right, top down order.
    /// 
    /// </summary>
    /// <param name="z">the output stream
    /// </param>
    public void  write(BlobOutputStream z)
    {
      // Element 0 is a placeholder that is never written, so the stored count excludes it.
      z.writeInt(size() - 1);
      Field[] fields = new Field[size()];
      copyInto(fields);
      while (true)
      {
        int smallestKey = 10000;
        int i = - 1;
        // Selection sort starting at index 1, ordered by row then column; the key assumes x < 100
        // and y < 100, and fields keyed at 10000 or more are never written.
        for (int j = 1; j < fields.Length; j++)
        {
          if (fields[j] != null)
          {
            int key = fields[j].x + fields[j].y * 100;
            if (key < smallestKey)
            {
              i = j;
              smallestKey = key;
            }
          }
        }
        if (i < 0)
        {
          break;
        }
        fields[i].write(z);
        // Nulling marks the field as written so the next pass picks the next smallest.
        fields[i] = null;
      }
    }

    /// <summary> Read a table from an input stream, adding contents to this instance of
    /// table.
    /// 
    /// </summary>
    /// <param name="z">the input stream
    /// </param>
    public void  read(BlobInputStream z)
    {
      int n = z.readInt();
      // Keeps one null placeholder at index 0 to match write, except when the count is negative.
      setSize(n < 0 ? 0 : 1);
      for (int i = 1; i <= n; i++)
      {
        addElement(new Field(z));
      }
    }
  }
}
