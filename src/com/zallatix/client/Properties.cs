using GenogramMaker;
using static com.zallatix.client.Framework;
using com.zallatix.blob;
using com.zallatix.util;

namespace com.zallatix.client
{
  /// <summary> A Properties represents the document properties of an instance of
  /// Genogram Maker. A document may have many sets of properties, one set for
  /// each subgraph being viewed.
  /// </summary>
  public class Properties : Blobable
  {

    /// <summary>The value of a property when combined sets of defaults
    /// conflict with each other.
    /// </summary>
    public const int VALUE_MULTIPLE = (- 2);

    /// <summary>The value of a property that does not apply. Such a property
    /// cannot be set.
    /// </summary>
    public const int NO_VALUE = (- 1);

    public const int SIZE = KEY_FONTSIZE, CLEAR = KEY_BLEND, HIDE = KEY_HIDE, JUSTIFY = KEY_ALIGNMENT;
    public const int ORIENTATION = KEY_ORIENTATION, LOCKED = KEY_LOCKED;
    public const int TopLeft = ORIENTATION_NW, TopCenter = ORIENTATION_N, TopRight = ORIENTATION_NE;
    public const int CenterLeft = ORIENTATION_W, CenterCenter = ORIENTATION_CENTER, CenterRight = ORIENTATION_E;
    public const int BottomLeft = ORIENTATION_SW, BottomCenter = ORIENTATION_S, BottomRight = ORIENTATION_SE;
    /// <summary>
    /// Centred text has no alignment value set.
    /// </summary>
    public const int LEFT = ALIGNMENT_LEFT, RIGHT = ALIGNMENT_RIGHT, CENTER = 0;
    public const int RELATIONSHIP_NONE = 0, RELATIONSHIP_MARRIAGE = RELATIONSHIP_SINGLE;
    public const int RELATIONSHIP_DIVORCE = RELATIONSHIP_DOUBLE, RELATIONSHIP_SEPARATION = RELATIONSHIP_TRIPLE;
    public const int RELATIONSHIP_CONFLICTED = RELATIONSHIP_ROUGH, RELATIONSHIP_ENGAGEMENT = RELATIONSHIP_DOTTED;
    public const int RELATIONSHIP_ADOPTION = RELATIONSHIP_ADOPTED, RELATIONSHIP_SPIRITUAL = Framework.RELATIONSHIP_SPIRITUAL;

    /// <summary>Tool state is never preserved. </summary>
    public System.Object tool = null;

    /// <summary>
    /// Indexed by property key. Filled only for records of GROUP_KEY; keys from other groups stay at
    /// zero, so read rejects any nonzero stored value for them.
    /// </summary>
    private static int[] maxValue;

    /// <summary>
    /// Slot 0 is never used as a property; every loop over properties runs from 1 to KEY_MAX.
    /// </summary>
    private int[] value;

    private int[] defaultValue;

    /// <summary>Tabulate, for each property, the maximum value of the property. </summary>
    /// <param name="r">the records describing the properties
    /// </param>
    public static void  init(Record[] r)
    {
      // Sized to match the per-instance arrays so any key from 0 to KEY_MAX indexes safely.
      maxValue = new int[KEY_MAX + 1];
      for (int i = 0; i < r.Length; i++)
      {
        Record s = r[i];
        if (s.group == GROUP_KEY)
        {
          maxValue[s.index] = s.max;
        }
      }
    }

    public Properties()
    {
      defaultValue = new int[KEY_MAX + 1];
      value = new int[KEY_MAX + 1];
      // Starts at 1 because key 0 is reserved; slot 0 keeps the default zero.
      for (int i = 1; i <= KEY_MAX; i++)
      {
        defaultValue[i] = value[i] = NO_VALUE;
      }
    }

    /// <summary> Initialize properties from pairs of keys and values, setting
    /// both the value and the default of each property.
    /// 
    /// </summary>
    /// <param name="t">the enabling values  </param>
    public void  init(int[] t)
    {
      // Expects an even-length array of key, value pairs; an odd length throws on the last key.
      for (int i = 0; i < t.Length; i += 2)
      {
        int key = t[i];
        int val = t[i + 1];
        value[key] = defaultValue[key] = val;
      }
    }

    /// <summary>  Return the value of a selected property.
    /// </summary>
    /// <param name="key">which property
    /// </param>
    /// <returns> the value of the property
    /// </returns>
    public int getValue(int key)
    {
      return value[key];
    }

    /// <summary>Return the logical value of a selected boolean property.
    /// </summary>
    /// <param name="key">which property
    /// </param>
    /// <returns> true iff the property has a positive value
    /// </returns>
    public bool getLogicalValue(int key)
    {
      return value[key] > 0;
    }

    /// <summary> Set the default for a property. 
    /// 
    /// </summary>
    /// <param name="key">which property
    /// </param>
    /// <param name="val">its default
    /// </param>
    public void  setDefault(int key, int val)
    {
      value[key] = defaultValue[key] = val;
    }

    /// <summary> Set a property to a given value unless it does not apply.
    /// 
    /// </summary>
    /// <param name="key">which property
    /// </param>
    /// <param name="val">a desired value for the property
    /// </param>
    /// <returns> true iff the property was set
    /// </returns>
    public bool setValue(int key, int val)
    {
      int v = value[key];
      // A property marked NO_VALUE never accepts a value, and an unchanged value reports false so
      // callers skip redundant updates.
      if (v == NO_VALUE || v == val)
      {
        return false;
      }
      bool m = (value[key] != val);
      if (m)
      {
        value[key] = val;
        // Any real change drops the cached tool so it is rebuilt from the new values.
        tool = null;
      }
      return m;
    }

    /// <summary> Combine this set of defaults with another set of defaults. If the other
    /// set has a value different than the default, then the two defaults conflict
    /// and the property becomes undefined.
    /// 
    /// </summary>
    /// <param name="p">the other set of defaults
    /// </param>
    public void  merge(Properties p)
    {
      if (p == null)
      {
        return;
      }
      for (int i = 1; i <= KEY_MAX; i++)
      {
        int d = defaultValue[i];
        int m = p.value[i];
        // A default already at VALUE_MULTIPLE stays there. If this default is NO_VALUE, the other
        // value is adopted as is; otherwise differing defaults become VALUE_MULTIPLE. For example,
        // defaults 3 and 5 merge to -2.
        if (m != d && m != NO_VALUE && d != VALUE_MULTIPLE)
        {
          if (d != NO_VALUE)
          {
            m = VALUE_MULTIPLE;
          }
          defaultValue[i] = value[i] = m;
        }
      }
    }

    /// <summary> Supplement this set of values with another set, by making this set the
    /// maximum of the two sets. 
    /// 
    /// </summary>
    /// <param name="p">the other set of values
    /// </param>
    public void  sup(Properties p)
    {
      for (int i = 1; i <= KEY_MAX; i++)
      {
        // Both sentinels are negative, so any real value wins over NO_VALUE or VALUE_MULTIPLE.
        value[i] = GMath.max(value[i], p.value[i]);
      }
      tool = null;
    }

    /// <summary> Write the properties that differ from their defaults to a given output stream.
    /// 
    /// </summary>
    /// <param name="z">the destination stream
    /// </param>
    public void  write(BlobOutputStream z)
    {
      for (int i = 1; i <= KEY_MAX; i++)
      {
        // Only properties that apply, with a nonnegative default, are stored, and only when they
        // differ, so an unchanged document writes just the stop marker.
        if (defaultValue[i] >= 0 && value[i] != defaultValue[i])
        {
          z.writeInt(i);
          z.writeInt(value[i]);
        }
      }
      z.writeStop();
    }

    /// <summary> Read properties from a given input stream. Any properties omitted from
    /// the stream revert to their default values.
    /// 
    /// </summary>
    /// <param name="z">the source stream
    /// </param>
    public void  read(BlobInputStream z)
    {
      tool = null;
      int i;
      // Resets everything to defaults first so properties absent from the stream do not keep stale
      // values.
      for (i = 1; i <= KEY_MAX; i++)
      {
        value[i] = defaultValue[i];
      }
      // Pairs run until a key of zero or less; the stop written by write ends the loop.
      while ((i = z.readInt()) > 0)
      {
        // Each key and value is validated against range, applicability and maximum; any failure
        // aborts the stream.
        if (i > KEY_MAX)
        {
          z.abort();
        }
        value[i] = z.readInt();
        if (defaultValue[i] < 0)
        {
          z.abort();
        }
        if (value[i] > maxValue[i])
        {
          z.abort();
        }
      }
    }
  }
}
