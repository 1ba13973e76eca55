/*
 * Snapshot of the whole document for undo: the configuration blob, one Record per element sorted
 * by handle, and the record view's focus index and edit position. read and write store the
 * configuration and records as tagged sections ending with a stop marker. The focus index and edit
 * position are not written, so a Backup read from a blob keeps focusIndex -1 and restoreEditState
 * does nothing for it. eq compares only the configuration and records. restore rebuilds the live
 * elements in two passes: it first makes the set of handles and selections match, then applies
 * each record's details.
 */
using System;

using com.zallatix.blob;
using GenogramMaker;
using com.zallatix.client;
using com.zallatix.util;

namespace com.zallatix.doc
{
    public class Backup : Blobable
    {

        /// <summary>
        /// Section tags written before each part of the stream.
        /// </summary>
        private const int CONFIG_ID = 1;
        private const int BACKUP_ID = 2;

        private Blob config;
        /// <summary>
        /// Starts empty, so a stream without a BACKUP_ID section yields zero records.
        /// </summary>
        private Record[] records = new Record[0];
        private int focusIndex = -1;
        private int editPos;

        public Backup()
        {
            config = ChangeManager.getCurrentConfig();
            // Records are placed by handle and then packed, so records is always in ascending
            // handle order; eq and restore rely on that order.
            Record[] byHandle = new Record[Element.getMaxHandle() + 1];
            GEnumeration g = Element.elements();
            while (g.hasMoreElements())
            {
                Record rec = new Record((Element) g.nextElement());
                byHandle[rec.handle] = rec;
            }
            records = new Record[Element.elementCount()];
            int k = 0;
            for (int i = 0; i < byHandle.Length; i++)
            {
                if (byHandle[i] != null)
                {
                    records[k++] = byHandle[i];
                }
            }
            RecordView rv = App.app.getRecordView();
            // Without a record view, focusIndex stays -1, which makes restoreEditState a no-op.
            if (rv == null)
            {
                focusIndex = -1;
                return;
            }
            focusIndex = rv.getFocusIndex();
            editPos = rv.getEditPos();
        }

        public Backup(Blob b)
        {
            read(b.getInputStream());
            // A stream without a CONFIG_ID section leaves config null, so an empty Blob is used
            // instead and eq can call config.eq.
            if (config == null)
            {
                config = new Blob();
            }
        }

        public bool eq(Object obj)
        {
            // Focus and edit position are not compared, so moving the caret alone does not count
            // as a new version.
            if (!(obj is Backup)) return false;
            if (!config.eq(((Backup) obj).config)) return false;
            Record[] otherRecords = ((Backup) obj).records;
            if (records.Length != otherRecords.Length) return false;
            for (int i = 0; i < records.Length; i++)
            {
                Record mine = records[i];
                Record theirs = otherRecords[i];
                // Comparing by position is valid only because both arrays are sorted by handle.
                if (mine.handle != theirs.handle) return false;
                if (mine.isSelected != theirs.isSelected) return false;
                if (!mine.details.eq(theirs.details)) return false;
            }
            return true;
        }

        public Blob getConfig()
        {
            return config;
        }

        public void read(BlobInputStream z)
        {
            while (true)
            {
                // Sections may come in any order; the loop ends only at the stop marker, and any
                // other tag is passed to z.abort().
                switch (z.readInt())
                {
                    case CONFIG_ID:
                        {
                            config = new Blob(z);
                            break;
                        }
                    case BACKUP_ID:
                        {
                            // First, read the data into my array.
                            int l = z.readInt();
                            records = new Record[l];
                            for (int i = 0; i < l; i++)
                            {
                                records[i] = new Record(z);
                            }
                            // Next, transfer the data into a handle-indexed array.
                            int maxHandle = 0;
                            // e.g. records read with handles 7, 2 and 5 give maxHandle 7, a
                            // byHandle array of 8, and records repacked as 2, 5, 7.
                            for (int i = 0; i < l; i++)
                            {
                                maxHandle = GMath.max(maxHandle, records[i].handle);
                            }
                            Record[] byHandle = new Record[maxHandle + 1];
                            for (int i = 0; i < l; i++)
                            {
                                Record br = records[i];
                                byHandle[br.handle] = br;
                            }
                            // At this point, I have two arrays for indexing the Records.
                            // First I stored the records as I received them in the records array.
                            // Then I stored the records by their handle in byHandle.
                            // So what I need to just get the originals back in records,
                            // skipping the nulls which may have occurred in byHandle.
                            int j = 0;
                            for (int i = 0; i < byHandle.Length; i++)
                            {
                                if (byHandle[i] != null)
                                {
                                    records[j++] = byHandle[i];
                                }
                            }
                            break;
                        }
                    case (int) Blobable.BlobMarkers.STOP_MARKER:
                        {
                            return;
                        }
                    default:
                        {
                            z.abort();
                            break;
                        }
                }
            }
        }

        public void write(BlobOutputStream z)
        {
            // Order written: config section, backup section with a count and then each record,
            // stop marker.
            z.writeInt(CONFIG_ID);
            config.write(z);
            z.writeInt(BACKUP_ID);
            z.writeInt(records.Length);
            for (int i = 0; i < records.Length; i++)
            {
                records[i].write(z);
            }
            z.writeStop();
        }

        public void restore()
        {
            // The configuration is restored before the elements; restoreConfig returns early when
            // the blob equals the current one.
            ChangeManager.restoreConfig(config);

            // Create an array, elementsByHandle, to index the elements by their handles.
            // Preload it with the current elements. Then I'll be able to use it
            // at the end, to see which objects need to be replaced by the restored
            // versions, and which don't.
            int size = Element.getMaxHandle();
            // The last record has the largest handle because records is sorted.
            if (records.Length > 0)
            {
                size = GMath.max(size, records[records.Length - 1].handle);
            }
            size = size + 1;
            Record[] recordsByHandle = new Record[size];
            int k;
            for (k = 0; k < records.Length; k++)
            {
                recordsByHandle[records[k].handle] = records[k];
            }
            Element[] elementsByHandle = new Element[size];
            GEnumeration g = Element.elements();
            while (g.hasMoreElements())
            {
                Element el = (Element) g.nextElement();
                elementsByHandle[el.getHandle()] = el;
            }
            // Now, I go over all the handles and create all the missing elements,
            // or delete redundant elements.
            for (int i = 1; i < size; i++)
            {
                Record br = recordsByHandle[i];
                Element el = elementsByHandle[i];
                if (br == null)
                {
                    // All extra handles should be deleted.
                    if (el != null)
                    {
                        // Live elements whose handle has no record are disposed.
                        el.simpleDispose();
                    }
                } 
                else
                {
                    // Make sure we have an element with the given handle.
                    if (el == null)
                    {
                        // Missing elements are created empty with the saved handle; their contents
                        // arrive in the second pass.
                        switch (br.elementIndex)
                        {
                            case (int) Element.ElementIndex.FIGURE:
                                {
                                    el = new Figure(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.LABEL:
                                {
                                    el = new Label(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.RELATIONSHIP:
                                {
                                    el = new Relationship(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.FIGURE_TAG:
                                {
                                    el = new FigureTag(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.PARENT_BAR:
                                {
                                    el = new ParentBar(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.FAMILY_BAR:
                                {
                                    el = new FamilyBar(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.CHILD_BAR:
                                {
                                    el = new ChildBar(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.FAMILY_TAG:
                                {
                                    el = new FamilyTag(br.handle);
                                    break;
                                }
                            case (int) Element.ElementIndex.HOUSEHOLD:
                                {
                                    el = new Household(br.handle);
                                    break;
                                }
                        }
                        elementsByHandle[i] = el;
                    }
                    // Make sure its state matches.
                    if (br.isSelected != el.isSelected())
                    {
                        el.modifySelection();
                        el.setSelected(br.isSelected);
                    }
                }
            }

            // Details are applied only after every element exists, so el.restore can resolve
            // references to any handle through elementsByHandle.
            for (int i = 1; i < size; i++)
            {
                Record br = recordsByHandle[i];
                Element el = elementsByHandle[i];
                if (br == null)
                {
                    continue;
                }
                Blob b = null;
                // For a Household the saved details are compared with null rather than with a blob
                // of the element.
                if (!(el is Household))
                {
                    b = new Blob(el);
                }
                // Only elements whose stored state differs from the live one are marked modified
                // and restored.
                if (!br.details.eq(b))
                {
                    el.modifyBody();
                    el.restore(br.details, elementsByHandle);
                }
            }
        }

        public void restoreEditState()
        {
            // No focus was recorded, or the backup came from a blob.
            if (focusIndex < 0) return;
            RecordView rv = App.app.getRecordView();
            if (rv == null) return;
            rv.focus(focusIndex);
            rv.setEditPos(editPos);
        }
    }
}
