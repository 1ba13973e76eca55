/*
 * Wraps a Hashtable behind put, get, size and key enumeration.
 */
namespace com.zallatix.util
{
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
		// Hashtable.Add throws on a duplicate or null key instead of replacing.
		h.Add(key, value);
	}

	public object get(object key)
	{
		// A missing key gives null.
		return h[key];
	}

	public GEnumeration keys()
	{
		return new GEnumeration(h.Keys.GetEnumerator());
	}
}
}
