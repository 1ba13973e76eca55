using System.Drawing;
using System.Drawing.Imaging;

using com.zallatix.blob;

namespace GenogramMaker
{
/// <summary>
/// 16x16 ARGB tag image, kept as 256 ints row by row from the top, as ButtonFace reads it.
/// </summary>
public class Bitmap16 : Blobable
{
	private const int SIZE = 16;

	private int[] pixels = new int[SIZE*SIZE];
	/// <summary>
	/// Built on first use and shared by later calls, as drawTags asks for it once per pixel.
	/// </summary>
	private Bitmap bitmap;

	public Bitmap16(Blob b)
	{
		read(b.getInputStream());
	}

	/// <summary>
	/// A picture of any other size is scaled to 16x16.
	/// </summary>
	public Bitmap16(Bitmap bm)
	{
		Bitmap s = (bm.Width == SIZE && bm.Height == SIZE) ? bm : new Bitmap(bm, SIZE, SIZE);
		for (int y = 0; y < SIZE; y++)
			for (int x = 0; x < SIZE; x++)
				pixels[y*SIZE+x] = s.GetPixel(x, y).ToArgb();
		if (s != bm) s.Dispose();
	}

	public Bitmap toBitmap()
	{
		if (bitmap == null)
		{
			bitmap = new Bitmap(SIZE, SIZE, PixelFormat.Format32bppArgb);
			for (int y = 0; y < SIZE; y++)
				for (int x = 0; x < SIZE; x++)
					bitmap.SetPixel(x, y, Color.FromArgb(pixels[y*SIZE+x]));
		}
		return bitmap;
	}

	public void write(BlobOutputStream z)
	{
		for (int i = 0; i < SIZE*SIZE; i++)
			z.writeInt(pixels[i]);
	}

	public void read(BlobInputStream z)
	{
		for (int i = 0; i < SIZE*SIZE; i++)
			pixels[i] = z.readInt();
		bitmap = null;
	}
}
}
