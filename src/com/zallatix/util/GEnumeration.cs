/*
 * Wraps an IEnumerator in a hasMoreElements/nextElement interface that stays one step ahead.
 */
namespace com.zallatix.util
{
public class GEnumeration
{
	private System.Collections.IEnumerator e;
	private bool hasNext;

	public GEnumeration(System.Collections.IEnumerator enumerator)
	{
		e = enumerator;
		// Moving ahead here means an empty source reports false at once.
		hasNext = e.MoveNext();
	}

	public bool hasMoreElements()
	{
		return hasNext;
	}

	public object nextElement()
	{
		object current = e.Current;
		hasNext = e.MoveNext();
		return current;
	}
}
}
