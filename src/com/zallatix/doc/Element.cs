/*
 * Base class of all diagram elements. It keeps a static registry of live elements with numeric
 * handles, the leader and follower links between them, a per-element change state, inner and outer
 * ranges, a global selection count and blob serialization. Edits raise the state through
 * modifySelection or modifyBody, and body changes spread to followers. updateState then updates
 * the changed elements type by type, and updateView repaints changed ranges, moves attached
 * labels, resets the states and drops disposed elements. paintAll draws by paint index in layers,
 * with selected elements and highlights on top.
 */
using System;
using com.zallatix.util;
using com.zallatix.blob;
using com.zallatix.client;

namespace com.zallatix.doc
{
  public abstract class Element : Blobable
  {
  //variables

    private static GVector all = new GVector();
    /// <summary>
    /// Count of selected elements, kept in step by setSelected.
    /// </summary>
    private static int selectCount;
    /// <summary>
    /// Highest handle issued or restored; new elements take the next number.
    /// </summary>
    private static int maxHandle;
     
    /// <summary>
    /// State levels: 0 unchanged, 1 selection changed, 2 body changed, 3 disposed. Tests use &gt;=,
    /// so a higher level includes the lower ones, and a new element starts body-modified so that it
    /// gets updated.
    /// </summary>
    private int state = BODY_MODIFIED;
    private int handle;
     	
    private bool isSelected_;
    /// <summary>
    /// Set by restore so that the first view update after loading does not move attached labels.
    /// </summary>
    private bool isRestored;
    /// <summary>
    /// Outer range seen at the last view update, compared against the current one to detect moves.
    /// </summary>
    private com.zallatix.client.Rectangle oldRange;
    private com.zallatix.client.Rectangle innerRange;
    private com.zallatix.client.Rectangle outerRange;

    /// <summary>
    /// Cached serialized form, cleared whenever the element or its links change.
    /// </summary>
    private Blob blob;

    public GVector leaders = new GVector();
    public GVector followers = new GVector();
    public com.zallatix.client.Properties properties = new com.zallatix.client.Properties();

    public const int NEAR_MARGIN = 10;
    /// <summary>
    /// The margin for a hit under the pointer.
    /// </summary>
    public const int PART = NEAR_MARGIN, FIGURE_MARGIN = NEAR_MARGIN;
    public const int ELEMENT_RELATIONSHIP = Framework.ELEMENT_RELATIONSHIP, ELEMENT_PARENT_BAR = Framework.ELEMENT_PARENTBAR;
    public const int BAR_RELATIONSHIP = Framework.BAR_RELATIONSHIP, BAR_FULL = Framework.BAR_PARENT, BAR_FORK = Framework.BAR_PARENT;
    public const int PAINT_RELATIONSHIP = Framework.PAINT_RELATIONSHIPS, PAINT_FAMILIES = Framework.PAINT_FAMILIES;
    public enum ElementIndex {
      FIGURE = Framework.ELEMENT_FIGURE, LABEL = Framework.ELEMENT_LABEL, RELATIONSHIP = Framework.ELEMENT_RELATIONSHIP,
      FIGURE_TAG = Framework.ELEMENT_FIGURETAG, PARENT_BAR = Framework.ELEMENT_PARENTBAR, FAMILY_BAR = Framework.ELEMENT_FAMILYBAR,
      CHILD_BAR = Framework.ELEMENT_CHILDBAR, FAMILY_TAG = Framework.ELEMENT_FAMILYTAG, HOUSEHOLD = Framework.ELEMENT_HOUSEHOLD
    }
    public const int REMOTE_MARGIN = 30;     

  //constants

    private const int SELECTION_MODIFIED = 1;
    private const int BODY_MODIFIED = 2;
    private const int DISPOSED = 3;
     
    public Element()
    {
      // After reset the first element gets handle 1.
      handle = ++maxHandle;
      all.addElement(this);
    }

    public Element(int handle)
    {
      this.handle = handle;
      // Keeps later handles above every restored one, so they cannot collide.
      maxHandle = GMath.max(maxHandle, handle);
      all.addElement(this);	
    }

    /// <summary>
    /// Leaders and followers are read as handles and then swapped for the real elements, so byHandle must
    /// be indexed by handle and every referenced handle must already be present in it.
    /// </summary>
    public virtual void restore(Blob b, Element []byHandle)
    {
      // Marking the body modified before reading makes the restored element get a full update.
      isRestored = true;
      modifyBody();
      read(b.getInputStream());
      for (int i = 0; i < leaders.size(); i++)
      {
	GInteger id = (GInteger)leaders.elementAt(i);
	Element r = byHandle[id.intValue()];
	leaders.setElementAt(r, i);
      }
      for (int i = 0; i < followers.size(); i++)
      {
	GInteger id = (GInteger)followers.elementAt(i);
	Element r = byHandle[id.intValue()];
	followers.setElementAt(r, i);
      }
    }
	
    public static void reset()
    {
      maxHandle = 0;
      selectCount = 0;
      all = new GVector();
    }    

    public static GEnumeration elements()
    {
      return all.elements();
    }

    public static int elementCount()
    {
      return all.size();
    }
	
    public static int getMaxHandle()
    {
      return maxHandle;
    }

    public static int getSelectCount()
    {
      return selectCount;
    }

    public virtual int getTableIndex()
    {
      return 0;
    }

    public virtual int getHandle()
    {
      return handle;
    }

    public virtual Element getAnchor()
    {
      // Only an element with exactly one leader has an anchor.
      if (leaders.size() == 1)
      {
	return (Element) leaders.firstElement();
      }
      else
      {
	return null;
      }
    }
	
    public virtual bool isDragable()
    {
      return true;
    }

    private void updateViewX()
    {
      // Both the old and the new outer range are repainted for any selection or body change.
      if (state >= SELECTION_MODIFIED && oldRange != null)
      {
	com.zallatix.client.App.app.repaint(oldRange);
      }
      if (state >= SELECTION_MODIFIED && outerRange != null)
      {
	com.zallatix.client.App.app.repaint(outerRange);
      }
      // A reference match means the range object has not been replaced since the last view update,
      // so no labels move.
      if (outerRange == oldRange)
      {
	return;
      }
      if (oldRange != null && outerRange != null)
      {
	com.zallatix.client.Point c1 = oldRange.center();
	com.zallatix.client.Point c2 = outerRange.center();
	if (!isRestored)
	{
	  GEnumeration en = followers.elements();
	  while (en.hasMoreElements())
	  {
	    Object o = en.nextElement();
	    if (o is Label)
	    {
	      Label a = (Label)o;
	      int newx;
	      int newy;
	      if (a.isSelected())
	      {
		// Label offsets from the centre are scaled by the ratio of (1 + size), new over old, and
		// placed around the new centre. Selected labels are measured from the new centre, others
		// from the old one. Example: old width 20 at centre x 50, new width 41 at centre x 60,
		// unselected label at x 55: (55-50)*42/21 + 60 = 70.
		newx = (a.position.x - c2.x) * (1 + GMath.abs(outerRange.p2.x - outerRange.p1.x)) / (1 + GMath.abs(oldRange.p2.x - oldRange.p1.x)) + c2.x;
		newy = (a.position.y - c2.y) * (1 + GMath.abs(outerRange.p2.y - outerRange.p1.y)) / (1 + GMath.abs(oldRange.p2.y - oldRange.p1.y)) + c2.y;
	      }
	      else
	      {
		newx = (a.position.x - c1.x) * (1 + GMath.abs(outerRange.p2.x - outerRange.p1.x)) / (1 + GMath.abs(oldRange.p2.x - oldRange.p1.x)) + c2.x;
		newy = (a.position.y - c1.y) * (1 + GMath.abs(outerRange.p2.y - outerRange.p1.y)) / (1 + GMath.abs(oldRange.p2.y - oldRange.p1.y)) + c2.y;
	      }
	      a.position = new com.zallatix.client.Point(newx, newy);
	      a.update();	
	    }
	  }
	}
      }
      // Records the range for the next comparison and clears the restore flag.
      oldRange = outerRange;
      isRestored = false;
    }
	
    public static void updateView()
    {
      // Labels are handled in a second pass, after every other element has had its chance to move
      // them; disposed elements are left out of the rebuilt registry.
      GVector kept = new GVector();
      GEnumeration e = elements();
      while (e.hasMoreElements()) 
      {
	Element o = (Element) e.nextElement();	
	if (!(o is Label))
	{
	  if (o.state != 0)
	  {
	    o.updateViewX();
	  }
	  if (o.state != DISPOSED)
	  {
	    kept.addElement(o);
	  }
	  o.state = 0;;
	}
      }
      e = elements();
      while (e.hasMoreElements()) 
      {
	Element o = (Element) e.nextElement();
	if (o is Label)
	{
	  if (o.state != 0)
	  {
	    o.updateViewX();
	  }
	  if (o.state != DISPOSED)
	  {
	    kept.addElement(o);
	  }
	  o.state = 0;;
	}
      }
      all = kept;
    }

    public virtual bool setSelected(bool b)
    {
      // Returns false when nothing changes, so selectCount is adjusted only on real transitions.
      if (b == isSelected_)
      {
	return false;
      }
      if (b)
      {
	selectCount = selectCount+1;
      }
      else
      {
	selectCount = selectCount-1;
      }
      isSelected_ = b;
      modifySelection();    
      return true;
    }
	
    public virtual bool isSelected()
    {
      return isSelected_;
    }

    public static void deselectAll()
    {
      GEnumeration en = elements();
      while (en.hasMoreElements()) 
      {
	Element v = (Element) en.nextElement();
	v.setSelected(false);
      }
    }

    public static void selectAll()
    {
      GEnumeration en = elements();
      while (en.hasMoreElements()) 
      {
	Element v = (Element) en.nextElement();
	v.setSelected(true);
      }
    }

    public virtual bool setProperty(int key, int value)
    {
      // Only a real change to the value marks the body modified.
      bool b = properties.setValue(key, value);
      if (b)
      {
	modifyBody();
      }
      return b;
    }
	
    public virtual int getBarIndex()
    {
      return 0;
    }

    public virtual void update()
    {
    }	

    public virtual bool dispose()
    {
      if (state == DISPOSED)
      {
	return false;
      }
      // The state is set to disposed before unlinking. Each follower then unlinks from this
      // element; a ChildBar follower disposes itself when it loses a non-ChildBar leader. Both
      // loops rely on unlink removing the entry they inspect.
      setSelected(false);
      state = DISPOSED;
      while (leaders.size() > 0)
      {
	unlink((Element) leaders.firstElement());
      }
      while (followers.size() > 0)
      {
	((Element) followers.firstElement()).unlink(this);
      }
      return true;
    }

    /// <summary>
    /// Marks the element disposed without touching its links.
    /// </summary>
    public virtual void simpleDispose()
    {
      setSelected(false);
      state = DISPOSED;
    }

    public virtual void link(Element leader)
    {
      if (leader == null)
      {
	return;
      }
      // Linking twice is a no-op. The follower is marked body-modified, while the leader only
      // loses its cached blob.
      if (leaders.contains(leader))
      {
	return;
      }
      leader.followers.addElement(this);
      leaders.addElement(leader);
      modifyBody();
      leader.modifyLink();
    }

    public virtual void unlink(Element leader)
    {
      if (leader == null)
      {
	return;
      }
      // The base unlink only clears cached blobs; subclasses such as ChildBar add relayout or
      // disposal.
      leader.followers.removeElement(this);
      leaders.removeElement(leader);
      modifyLink();
      leader.modifyLink();
    }	

    public virtual void modifyLink()
    {
      this.blob = null;
    }

    public virtual void modifySelection()
    {
      if (state < SELECTION_MODIFIED)
      {
	state = SELECTION_MODIFIED;
      }
    }

    public virtual bool modifyBody()
    {
      // Returns false when the element is already body-modified or disposed, which stops the
      // recursion, including on mutual twin links; the blob is cleared even then.
      this.blob = null;
      if (state >= BODY_MODIFIED)
      {
	return false;
      }
      state = BODY_MODIFIED;
      GEnumeration en = followers.elements();
      while (en.hasMoreElements())
      {
	((Element) en.nextElement()).modifyBody();
      }
      return true;
    }
		
    public virtual void shift(int dx, int dy)
    {
    }		

    public virtual bool isDisposed()
    {
      return state == DISPOSED;
    }

    public static void paintAll(com.zallatix.client.Graphics g, bool selectionOnly)
    {
      // Phase 1 paints unselected elements in layers 1-3, with figure tags always painted here,
      // tested against the inner range. Phase 2 paints the highlights of selected elements.
      if (!selectionOnly)
      {
	for (int pi = 1; pi <= 3; pi++)
	{
	  GEnumeration en = elements();
	  while (en.hasMoreElements())
	  {
	    Element v = (Element) en.nextElement();
	    if (!(v.isDisposed()))
	    {
	      if (v.getPaintIndex() == pi)
	      {
		if (!v.isSelected() || (v is FigureTag))
		{
		  if (g.getClip().overlaps(v.getInnerRange()))
		  {
		    v.paint(g);
		  }
		}
	      }
	    }
	  }
	}
      }
      if (!selectionOnly)
      {
	for (int pi = 1; pi <= Framework.PAINT_MAX; pi++)
	{
	  GEnumeration en = elements();
	  Element v;
	  while (en.hasMoreElements())
	  {
	    v = (Element) en.nextElement();
	    if (!(v.isDisposed()))
	    {
	      if (v.getPaintIndex() == pi)
	      {
		if (v.isSelected())
		{
		  if (g.getClip().overlaps(v.getOuterRange()))
		  {
		    v.paintHighlight(g);
		  }
		}
	      }
	    }
	  }
	}
      }
      // Phase 3 paints every element in layers above 3, plus selected elements in layers 1-3, over
      // the rest. With selectionOnly set, only selected elements go through this phase.
      for (int pi = 1; pi <= Framework.PAINT_MAX; pi++)
      {
	GEnumeration en = elements();
	Element v;
	while (en.hasMoreElements())
	{
	  v = (Element) en.nextElement();
	  if (!(selectionOnly))
	  {
	    if (!(v.isDisposed()))
	    {
	      if (v.getPaintIndex() == pi)
	      {
		if (pi > 3 
		    || (v.isSelected() && (!(v is FigureTag) || selectionOnly)))
		{
		  if (g.getClip().overlaps(v.getOuterRange()))
		  {
		    v.paint(g);
		  }
		}
	      }
	    }
	  }
	  else if (v.isSelected())
	  {
	    if (!(v.isDisposed()))
	    {
	      if (v.getPaintIndex() == pi)
	      {
		if (pi > 3 
		    || (v.isSelected() && (!(v is FigureTag) || selectionOnly)))
		{
		  if (g.getClip().overlaps(v.getOuterRange()))
		  {
		    v.paint(g);
		  }
		}
	      }
	    }
	  }
	}
      }
    }

    public static void updateState()
    {
      // Figures are updated first, then family bars, then other elements, then households;
      // ChildBar layout reads the child's position and the family bar's bottom.
      GEnumeration en = elements();
      while (en.hasMoreElements())
      {
	Element v = (Element) en.nextElement();
	if (v is Figure)
	{
	  if (v.state >= SELECTION_MODIFIED)
	  {
	    v.update();
	  }
	}
      }
      en = elements();
      while (en.hasMoreElements())
      {
	Element v = (Element) en.nextElement();
	if (v is FamilyBar)
	{
	  if (v.state >= SELECTION_MODIFIED)
	  {
	    v.update();
	  }
	}
      }
      en = elements();
      while (en.hasMoreElements())
      {
	Element v = (Element) en.nextElement();
	if (!(v is Figure) && !(v is FamilyBar) && !(v is Household))
	{
	  if (v.state >= SELECTION_MODIFIED)
	  {
	    v.update();
	  }
	}
      }
      en = elements();
      while (en.hasMoreElements())
      {
	Element v = (Element) en.nextElement();
	if (v is Household)
	{
	  if (v.state >= SELECTION_MODIFIED)
	  {
	    v.update();
	  }
	}
      }
    }	

    public virtual bool overlaps(com.zallatix.client.Rectangle r)
    {
      // Default hit test against the inner range; false before any range is set.
      return (innerRange != null && innerRange.overlaps(r));
    }

    public virtual void paintHighlight(com.zallatix.client.Graphics g)
    {
      g.fillRectangle(g.getPen(Pen.HIGHLIGHT), getOuterRange());
    }

    public virtual void write(BlobOutputStream z)
    {
      // Layout: properties, leader count and handles, follower count and handles, stop. read
      // mirrors it.
      properties.write(z);
      z.writeInt(leaders.size());
      GEnumeration e = leaders.elements();
      while (e.hasMoreElements())
      {
	z.writeInt(((Element) e.nextElement()).getHandle());
      }
      z.writeInt(followers.size());
      e = followers.elements();
      while (e.hasMoreElements())
      {
	z.writeInt(((Element) e.nextElement()).getHandle());
      }
      z.writeStop();
    }
 
    public virtual void read(BlobInputStream z)
    {
      properties.read(z);
      int n;
      n = z.readInt();
      leaders = new GVector(n);
      for (int i = 0; i < n; i++)
      {
	// Handles are stored as GInteger placeholders until restore swaps in the real elements.
	leaders.addElement(new GInteger(z.readInt()));
      }    
      n = z.readInt();
      followers = new GVector(n);
      for (int i = 0; i < n; i++)
      {
	followers.addElement(new GInteger(z.readInt()));
      }    
      z.readStop();
    }	
	
    public static bool isEmpty()
    {
      return all.isEmpty();
    }

    public static bool hasConfigSpecificContent()
    {
      GEnumeration e;
      e = elements();
      while (e.hasMoreElements())
      {
	Object o = e.nextElement();
	if (o is Figure)
	{
	  Figure f = (Figure) o;
	  // Key index 0 is skipped; any other set figure-tag key, or any label with a positive field
	  // index, counts.
	  for (int k = 1; k < FigureTag.keys.Length; k++)
	  {
	    if (f.properties.getLogicalValue(FigureTag.keys[k]))
	    {
	      return true;
	    }
	  }
	}
	if (o is Label)
	{
	  if (((Label) o).getFieldIndex() > 0)
	  {
	    return true;
	  }
	}
      }
      return false;
    }

    public static void removeConfigSpecificContent()
    {
      GEnumeration e;
      e = elements();
      while (e.hasMoreElements())
      {
	Object o = e.nextElement();
	if (o is Figure)
	{
	  Figure f = (Figure) o;
	  for (int k = 1; k < FigureTag.keys.Length; k++)
	  {
	    // Clears the same keys checked above, and detaches field labels from their anchor.
	    f.setProperty(FigureTag.keys[k], 0);
	  }
	}
	if (o is Label)
	{
	  if (((Label) o).getFieldIndex() > 0)
	  {
	    Label a = (Label) o;
	    a.clearFieldIndex();
	    a.unlink(a.getAnchor());
	  }
	}
      }
    }

    public static Element find(com.zallatix.client.Rectangle r, int margin, System.Type c, Element exclude)
    {
      GVector candidates = null;
      int current = -1;
      if (margin > 0)
      {
	// The search rectangle is grown by the margin. Only hits in the highest paint index are kept,
	// and a higher index discards earlier candidates.
	r = com.zallatix.client.Rectangle.margin(r, margin);
      }
      GEnumeration en = elements();
      while (en.hasMoreElements()) 
      {
	Element v = (Element) en.nextElement();
	if (v != exclude)
	{
	  if (c == null || c.IsInstanceOfType(v))
	  {
	    if (v.overlaps(r))
	    {
	      if (v.getPaintIndex() >= current)
	      {
		if (v.getPaintIndex() > current)
		{
		  current = v.getPaintIndex();
		  candidates = new GVector();
		}
		candidates.addElement(v);
	      }
	    }
	  }
	}
      }
      if (candidates == null || candidates.isEmpty())
      {
	return null;
      }
      Element best = (Element) candidates.firstElement();
      int n = candidates.size();
      // Shrinks the rectangle by 1 pixel per round while several candidates still overlap, keeping
      // the last overlapping one. A round with no overlaps ends the loop and keeps the previous
      // round's pick.
      while (n > 1 && r.width() >= 2 && r.height() >= 2)
      {
	r = com.zallatix.client.Rectangle.margin(r, -1);
	n = 0;
	GEnumeration en2 = candidates.elements();
	while (en2.hasMoreElements()) 
	{
	  Element v = (Element) en2.nextElement();
	  if (v.overlaps(r))
	  {
	    n = n+1;
	    best = v;
	  }
	}
      }
      return best;
    }

    public virtual Blob toBlob()
    {
      // Serialized once and reused until modifyLink or modifyBody clears the cache.
      if (blob == null)
      {
	blob = new Blob(this);
      }
      return blob;
    }

    public virtual GInteger getX()
    {
      return null;
    }

    public virtual GInteger getY()
    {
      return null;
    }

    public com.zallatix.client.Rectangle getInnerRange()
    {
      return innerRange;
    }

    public com.zallatix.client.Rectangle getOuterRange()
    {
      return outerRange;
    }

    public virtual void setRange(com.zallatix.client.Rectangle r)
    {
      innerRange = r;
      // The outer range is the inner range grown by 3 pixels, and it is used for repaint,
      // highlight and top-layer clipping.
      outerRange = (r != null) ? com.zallatix.client.Rectangle.margin(r, 3) : null;
    }

    public abstract int getElementIndex();
    public abstract int getPaintIndex();
    public abstract void paint(com.zallatix.client.Graphics g);
  }
}
