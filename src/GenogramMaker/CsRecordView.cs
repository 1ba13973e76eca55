/*
 * Connects the text boxes of a table or label view to the shared RecordView logic. The constructor
 * builds a CsBaseView for the table index, subscribes every non-null field's edit box to key,
 * mouse, text, focus and double-click events, and mounts the view in the main form's edit panel.
 * The focus handlers keep focusEdit pointing at the box that has focus. The text, selection and
 * edit-position getters read that box. setSubstitutionIndicator marks the focused box orange and
 * disabled until the next call clears it.
 */
using GenogramMaker;
using com.zallatix.client;
using com.zallatix.doc;
using com.zallatix.util;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace GenogramMaker
{
    public class CsRecordView : RecordView
    {
        /// <summary>
        /// Each Field in bv.fields carries a CsField as its tool, whose edit box is the
        /// CsFieldIndexedEdit that the handlers receive as source.
        /// </summary>
        private CsBaseView bv;

        /// <summary>
        /// Set by onGotFocus and cleared by onLostFocus, so it is null whenever no box of this view
        /// has focus.
        /// </summary>
        CsFieldIndexedEdit focusEdit;
        /// <summary>
        /// The box currently marked by setSubstitutionIndicator, kept so its colour and enabled
        /// state can be put back.
        /// </summary>
        CsFieldIndexedEdit substitutionEdit;
        
        public CsRecordView(int tableIndex)
            : base(tableIndex)
        {
            // Only a table index above zero or exactly TABLE_LABEL builds a view; any other value
            // leaves bv null and the loop below fails.
            if (tableIndex > 0)
            {
                bv = CsBaseView.createTableView(
                    App.app.getExpandedCurrentConfig().tables[tableIndex]);
            }
            else if (tableIndex == Framework.TABLE_LABEL)
            {
                bv = CsBaseView.createLabelView();
            }
            // Null entries in bv.fields are skipped, so their positions get no handlers.
            GEnumeration g = bv.fields.elements();
            while (g.hasMoreElements())
            {
                Field f = (Field)g.nextElement();
                if (f != null)
                {
                     TextBox t = ((CsField)f.tool).edit;
                     t.KeyUp += new KeyEventHandler(onKeyUp);
                     t.MouseUp += new MouseEventHandler(onMouseUp);
                     t.TextChanged += new EventHandler(onTextChange);
                     t.GotFocus += new EventHandler(onGotFocus);
                     t.LostFocus += new EventHandler(onLostFocus);
                     t.MouseDoubleClick += new MouseEventHandler(onDoubleClick);
                    // Only table views replace Enter with a marker character; label boxes keep the
                    // text box's own Enter handling.
                    if (tableIndex > 0)
                    {
                        t.KeyPress += new KeyPressEventHandler(onKeyPress);
                    }
                }
            }
            bv.mount(CsApp.mainForm.editPanel);
        }

        public void dispose()
        {
            // Passing -1 moves keyboard focus to the main form's viewport before the view's
            // controls are disposed.
            focus(-1);
            bv.dispose();
        }
        
        /// <summary>
        /// i is a position in bv.fields, the same number as the box's index reported by the event
        /// handlers.
        /// </summary>
        private CsFieldIndexedEdit edit(int i)
        {
            Field f = (Field) bv.fields.elementAt(i);
            CsField cf = (CsField) f.tool;
            return cf.edit;
        }

        override public void setControlText(int i, string s)
        {
            edit(i).Text = s;
        }

        override public void disable(int i)
        {
            edit(i).ReadOnly = true;
        }

        override public string getControlText()
        {
            return focusEdit.Text;
        }
        override public int getControlSelectionStart()
        {
            return focusEdit.SelectionStart;
        }

        override public int getControlSelectionEnd()
        {
            // End of the selection, e.g. SelectionStart 3 and SelectionLength 4 give 7.
            return focusEdit.SelectionStart + focusEdit.SelectionLength;
        }

        override public int getFocusIndex()
        {
            if (focusEdit == null)
                return -1;
            return focusEdit.index;
        }

        override public int getEditPos()
        {
            if (focusEdit == null)
                return -1;
            // Same value as getControlSelectionEnd, but returns -1 instead of reading a box when
            // nothing has focus.
            return focusEdit.SelectionStart + focusEdit.SelectionLength;
        }

        override public void setEditPos(int i)
        {
            if (focusEdit != null)
            {
                // Setting a zero length collapses any selection into a caret at position i.
                focusEdit.SelectionStart = i;
                focusEdit.SelectionLength = 0;
            }
        }

        override public void setSubstitutionIndicator(bool b)
        {
            if (substitutionEdit != null)
            {
                // The previously marked box is restored first, so at most one box is marked at a
                // time.
                substitutionEdit.BackColor = Color.White;
                substitutionEdit.Enabled = true;
                substitutionEdit = null;
            }
            if (b)
            {
                // Marks whichever box has focus at the time of the call.
                substitutionEdit = focusEdit;
                substitutionEdit.BackColor = Color.Orange;
                substitutionEdit.Enabled = false;
            }
        }

        override public void focus(int i)
        {
            if (i >= 0)
            {
                edit(i).Focus();
            }
            else
            {
                // A negative index sends focus to the viewport, taking it away from every field
                // box.
                CsApp.mainForm.viewport.Focus();
            }
        }
        
        void onSelectionChange()
        {
            App.app.enableCutAndPaste();
        }

        void onTextChange(Object source, EventArgs e)
        {
            onSelectionChange();
            CsFieldIndexedEdit edit = (CsFieldIndexedEdit) source;
            onControlTextChange(edit.index, edit.Text);
        }
        
        void onMouseUp(Object source, MouseEventArgs e)
        {
            onSelectionChange();
        }

        void onKeyUp(Object source, KeyEventArgs e)
        {
            // Key releases are reported as text changes, so the model receives the box's text
            // again and cut and paste are re-enabled.
            onTextChange(source, e);
        }

        void onKeyPress(Object source, KeyPressEventArgs e)
        {
            // Enter inserts the division sign (U+00F7) in place of the selection; Handled stops
            // the text box from processing the key itself.
            if (e.KeyChar == '\r')
            {
                ((TextBox)source).SelectedText = "\u00f7";
                e.Handled = true;
            }
        }
        
        void onGotFocus(Object source, EventArgs e)
        {
            focusEdit = (CsFieldIndexedEdit)source;
            onFocusChange(focusEdit.index, true);
        }

        void onLostFocus(Object source, EventArgs e)
        {
            // The index is read before focusEdit is cleared, because onFocusChange still needs it.
            int i = focusEdit.index;
            focusEdit = null;
            onFocusChange(i, false);
        }

        void onDoubleClick(Object source, MouseEventArgs e)
        {
            // Reports the index of the focused box, not of the source argument.
            onDoubleClick(focusEdit.index);
        }

        public void onShow()
        {
            // With exactly one field, that field's box takes focus as soon as the view is shown.
            if (bv.fields.size() == 1)
            {
                ((CsField)((Field)bv.fields.elementAt(0)).tool).edit.Focus();
            }
        }
    }
}
