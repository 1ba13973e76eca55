/*
 * Shows a table's fields on a configuration dialog's panel for layout editing and feeds the
 * panel's mouse input to SchemaView as PTC events. The constructor subscribes stored handler
 * delegates, builds and mounts a CsBaseView, and puts every field into schema mode. Selection,
 * insertion, removal and renaming update each field's CsField label and box. modified pushes every
 * change back to the dialog.
 */
using GenogramMaker;
using com.zallatix.client;
using com.zallatix.doc;
using com.zallatix.util;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GenogramMaker
{
    public class CsSchemaView : SchemaView
    {
        private ConfigDialog configDialog;
        private CsBaseView bv;
        private Panel panel;
        /// <summary>
        /// The delegates are kept so dispose can remove the same instances it added.
        /// </summary>
        private MouseEventHandler mouseDownHandler, mouseMoveHandler, mouseUpHandler;
        /// <summary>
        /// Reset on each press, set by any left-button move, and read on release to tell a click
        /// from a drag.
        /// </summary>
        private bool dragged;

        public CsSchemaView(ConfigDialog c, Table t, Panel p)
        {
            configDialog = c;
            panel = p;
            mouseDownHandler = new MouseEventHandler(panel_MouseDown);
            mouseMoveHandler = new MouseEventHandler(panel_MouseMove);
            mouseUpHandler = new MouseEventHandler(panel_MouseUp);
            panel.MouseDown += mouseDownHandler;
            panel.MouseMove += mouseMoveHandler;
            panel.MouseUp += mouseUpHandler;
            bv = CsBaseView.createTableView(t);
            bv.mount(panel);
            GEnumeration g = bv.fields.elements();
            while (g.hasMoreElements())
            {
                Field f = (Field)g.nextElement();
                if (f != null)
                {
                    CsField cf = (CsField)f.tool;
                    // insertField applies the same schema mode to fields added later.
                    cf.schemaField();
                }
            }
        }

        public override void dispose()
        {
            // The base class is disposed first; the panel handlers are unhooked afterwards.
            base.dispose();
            panel.MouseDown -= mouseDownHandler;
            panel.MouseMove -= mouseMoveHandler;
            panel.MouseUp -= mouseUpHandler;
        }

        public override BaseView getBaseView()
        {
            return bv;
        }

        public override void setCursor(int pointMode)
        {
            Cursor c;
            switch (pointMode)
            {
                case PTC_MODE_MOVE:
                    c = Cursors.SizeAll;
                    break;
                // West and East share the horizontal resize cursor; any mode not listed gets the
                // default cursor.
                case PTC_MODE_WEST:
                case PTC_MODE_EAST:
                    c = Cursors.SizeWE;
                    break;
                case PTC_MODE_DRAW:
                    c = Cursors.Cross;
                    break;
                default:
                    c = Cursors.Default;
                    break;
            }
            panel.Cursor = c;
        }

        public override void setFieldSelected(Field f, bool b)
        {
            CsField cf = (CsField) f.tool;
            cf.label.ForeColor = (b) ? Color.Blue : Color.Black;
            // The dialog shows the field's label text while it is selected and is given null when
            // it is deselected.
            configDialog.setFieldName((b) ? cf.label.Text : null);
            if (b)
            {
                // Bringing the label and box to the front keeps the selected field above fields
                // that overlap it.
                cf.label.BringToFront();
                cf.edit.BringToFront();
            }
        }

        public override void removeField(Field f)
        {
            base.removeField(f);
            
            CsField cf = (CsField)f.tool;
            // The CsField's controls are disposed only after the base class has removed the field.
            cf.dispose();
        }

        public override void insertField(Field f)
        {
            base.insertField(f);
            
            CsField cf = (CsField)f.tool;
            cf.schemaField();
        }

        public override void setFieldName(Field f, String s)
        {
            // Both the model's name and the label shown on the panel change.
            f.name = s;
            CsField cf = (CsField)f.tool;
            cf.label.Text = s;
        }

        public override void modified()
        {
            // updateConfig runs before updateState.
            configDialog.updateConfig();
            configDialog.updateState();
        }

        private void panel_MouseDown(Object source, MouseEventArgs e)
        {
            dragged = false;
            // Mono passes a press on a field's disabled box to the panel in the box's own
            // coordinates, so the press is taken where the pointer is on the panel.
            System.Drawing.Point p = panel.PointToClient(Control.MousePosition);
            onMouseEvent(PTC_EVENT_DOWN, p.X, p.Y);
        }
        private void panel_MouseMove(Object source, MouseEventArgs e)
        {
            int eventType = (e.Button == MouseButtons.Left) ? PTC_EVENT_DRAG : PTC_EVENT_OVER;
            // Once a drag is seen it stays recorded until the next press, even if later moves are
            // made without the button.
            dragged |= eventType == PTC_EVENT_DRAG;
            onMouseEvent(eventType, e.X, e.Y);
        }
        private void panel_MouseUp(Object source, MouseEventArgs e)
        {
            // The mouse-up is a click when no drag came after the press, and a drag release when
            // one did.
            onMouseEvent(dragged ? InputProcessor.MOUSE_DRAG_RELEASE : InputProcessor.MOUSE_CLICK, e.X, e.Y);
        }
    }
}
