/*
 * Wraps an ArrayList behind Vector-style methods; elements enumerates the live list, and setSize
 * grows it with null slots, which Table uses to leave slot zero empty.
 */
using System.Collections;

namespace com.zallatix.util
{
  public class GVector
  {
    private ArrayList v;

    public GVector()
    {
      v = new ArrayList();
    }

    public GVector(int n)
    {
      v = new ArrayList(n);
    }

    public GEnumeration elements()
    {
      return new GEnumeration(v.GetEnumerator());
    }

    public int size()
    {
      return v.Count;
    }

    /// <summary>
    /// Trims from the end or pads with null, e.g. a list of 3 holds two trailing nulls after
    /// setSize(5), and only element 0 after setSize(1).
    /// </summary>
    public void  setSize(int n)
    {
      while (n < v.Count)
      {
        v.RemoveAt(v.Count - 1);
      }
      while (n > v.Count)
      {
        v.Add(null);
      }
    }

    public bool isEmpty()
    {
      return v.Count == 0;
    }

    public bool contains(System.Object x)
    {
      return v.Contains(x);
    }

    public System.Object firstElement()
    {
      return v[0];
    }

    public System.Object lastElement()
    {
      return v[v.Count - 1];
    }

    public System.Object elementAt(int i)
    {
      return v[i];
    }

    public void  addElement(System.Object x)
    {
      v.Add(x);
    }

    /// <summary>
    /// Removes only the first element equal to x, and nothing happens if there is none.
    /// </summary>
    public void  removeElement(System.Object x)
    {
      v.Remove(x);
    }

    public void  insertElementAt(System.Object x, int i)
    {
      v.Insert(i, x);
    }

    public void  removeElementAt(int i)
    {
      v.RemoveAt(i);
    }

    public void  setElementAt(System.Object x, int i)
    {
      v[i] = x;
    }

    public void  copyInto(System.Object[] a)
    {
      v.CopyTo(a);
    }
  }
}
