/*
 * Edits grid cell values as dates through one DateTimePicker that the grid hosts as its edit
 * control. The constructor sets up the picker with a custom format and the widest date range the
 * control allows. SetBounds then places it in the cell, and Value moves the DateTime itself in and
 * out rather than text.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using TenTec.Windows.iGridLib;

namespace MegaPart.Grid
{
    internal class DateCellEditor : iGCellEditorBase
    {
        private DateTimePicker _picker;

        public override Control EditControl
        {
            get
            {
                return _picker;
            }
        }

        public override void SetBounds(Rectangle cellBounds, Rectangle textBounds)
        {
            Rectangle rectangle = cellBounds;
            // Centers the picker vertically while keeping its own height; a 30-pixel cell with a
            // 20-pixel picker gives a Y offset of (30 - 20) / 2 = 5.
            rectangle.Y = cellBounds.Y + (cellBounds.Height - _picker.Height) / 2;
            rectangle.Height = _picker.Height;
            _picker.Bounds = rectangle;
        }

        public override bool PassValueAsText
        {
            get
            {
                // False means the grid hands Value the raw object, so the setter can test for
                // DateTime.
                return false;
            }
        }

        public override object Value
        {
            get
            {
                return _picker.Value;
            }
            set
            {
                // Anything that is not a DateTime, or is outside MinDate to MaxDate, falls back to the
                // current time.
                if (value is DateTime)
                {
                    DateTime dateTime = (DateTime)value;
                    if (dateTime >= _picker.MinDate && dateTime <= _picker.MaxDate)
                    {
                        _picker.Value = dateTime;
                        return;
                    }
                }
                _picker.Value = DateTime.Now;
            }
        }

        public DateCellEditor()
        {
            // The widest MinDate and MaxDate set here are the limits the Value setter checks
            // against.
            _picker = new DateTimePicker()
            {
                Format = DateTimePickerFormat.Custom,
                MinDate = DateTimePicker.MinimumDateTime,
                MaxDate = DateTimePicker.MaximumDateTime
            };
        }
    }
}
