/*
 * Sorts the passed array in place, in ascending order by the subclass's compare, as soon as the
 * constructor runs, using a recursive quicksort.
 */
namespace com.zallatix.doc {

public abstract class Sorter {
  //==================================================================

  private object [] items;

  public abstract int compare (object x, object y);

  private void sort (int klow, int khi) {
    if (khi <= klow) {
      return;
    }
    // The pivot is the smaller of items[klow] and the first element that differs from it, so both
    // partitions are non-empty. For example, 3, 3, 1 uses pivot 1 and splits into 1 and 3, 3. A
    // range where all items are equal is left as it is.
    object pivot = items [klow];
    bool found = false;
    for (int k = klow + 1; k <= khi; k++) {
      int c = compare (items [k], pivot);
      if (c != 0) {
        found = true;
        if (c < 0) {
          pivot = items [k];
        }
        break;
      }
    }
    if (!found) {
      return;
    }
    int lo = klow;
    int hi = khi;
    while (lo <= hi) {
      while (lo <= hi && compare (items [lo], pivot) <= 0) {
        lo++;
      }
      while (lo <= hi && compare (items [hi], pivot) > 0) {
        hi--;
      }
      if (lo < hi) {
        object t = items [lo];
        items [lo] = items [hi];
        items [hi] = t;
        lo++;
        hi--;
      }
    }
    // After the loop, klow..lo-1 holds items up to the pivot and hi+1..khi holds items above it.
    sort (klow, lo - 1);
    sort (hi + 1, khi);
  }

  public Sorter (object [] a) {
    items = a;
    sort (0, a.Length - 1);
  }
}
}
