/*
 * Holds one int, set at construction and read by intValue.
 */
namespace com.zallatix.util
{
public class GInteger
{
	private int i;

	public GInteger(int value)
	{
		i = value;
	}

	public int intValue()
	{
		return i;
	}
}
}
