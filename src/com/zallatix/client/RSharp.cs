using System;

using com.zallatix.util;
using com.zallatix.blob;
using com.zallatix.client;

namespace com.zallatix.client
{
public interface ClipboardListener
{
	void onClipboardChange();
}
}

namespace com.zallatix.util
{
/// <summary>
/// Java-style enumeration that reads one element ahead, so hasMoreElements only reports the last
/// MoveNext.
/// </summary>
public class GEnumeration
{
	private System.Collections.IEnumerator e;
	private bool hasNext;

	public GEnumeration(System.Collections.IEnumerator enumerator)
	{
		e = enumerator;
		hasNext = e.MoveNext();
	}

	public bool hasMoreElements()
	{
		return hasNext;
	}

	public object nextElement()
	{
		// Past the end, Current throws InvalidOperationException; changing the collection
		// meanwhile makes MoveNext throw.
		object current = e.Current;
		hasNext = e.MoveNext();
		return current;
	}
}

public class GHashtable
{
	private System.Collections.Hashtable h = new System.Collections.Hashtable();

	public GHashtable() : base() { }

	public int size()
	{
		return h.Count;
	}

	public void put(object key, object value)
	{
		// Add throws ArgumentException on an existing or null key instead of replacing it.
		h.Add(key, value);
	}

	public object get(object key)
	{
		// A missing key yields null.
		return h[key];
	}

	public GEnumeration keys()
	{
		return new GEnumeration(h.Keys.GetEnumerator());
	}
}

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

public class GMath
{
	public static int min(int a, int b)
	{
		return Math.Min(a, b);
	}

	public static int max(int a, int b)
	{
		return Math.Max(a, b);
	}

	public static int abs(int a)
	{
		// int.MinValue throws OverflowException.
		return Math.Abs(a);
	}

	public static int round(float x)
	{
		// Math.Round rounds halves to even: 2.5 gives 2, 3.5 gives 4, -2.5 gives -2.
		return (int) Math.Round(x);
	}

	public static long round(double x)
	{
		return (long) Math.Round(x);
	}

	public static double ceil(double a)
	{
		return Math.Ceiling(a);
	}

	public static float diag(float x, float y)
	{
		return (float) Math.Sqrt(x*x + y*y);
	}

	/// <summary>
	/// Returns Math.Atan2(x, y) in whole degrees, -180..180; atan2(1, 1) gives 45, atan2(1, 0)
	/// gives 90.
	/// </summary>
	public static int atan2(double x, double y)
	{
		return round((float)(Math.Atan2(x, y)*180/Math.PI));
	}
}

public class GStringUtil : System.Object
{
	/// <summary>
	/// j is an exclusive end: substring("abcd", 1, 3) gives "bc"; j below i throws.
	/// </summary>
	public static string substring(string s, int i, int j)
	{
		return s.Substring(i, j-i);
	}

	public static string substring(string s, int i)
	{
		return s.Substring(i);
	}

	public static int indexOf(string s, string t)
	{
		// The string overload compares using the current culture; the char overload compares
		// ordinally.
		return s.IndexOf(t);
	}

	public static int indexOf(string s, char c)
	{
		return s.IndexOf(c);
	}
}
}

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
