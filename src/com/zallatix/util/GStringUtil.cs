/*
 * String helpers whose substring takes an end index instead of a length.
 */
namespace com.zallatix.util
{
public class GStringUtil : System.Object
{
	public static string substring(string s, int i, int j)
	{
		// j is an exclusive end, so substring("genes", 1, 3) gives "en".
		return s.Substring(i, j-i);
	}

	public static string substring(string s, int i)
	{
		return s.Substring(i);
	}

	public static int indexOf(string s, string t)
	{
		return s.IndexOf(t);
	}

	public static int indexOf(string s, char c)
	{
		return s.IndexOf(c);
	}
}
}
