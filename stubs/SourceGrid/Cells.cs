// Stand-in replacement for the SourceGrid library's cells and cell views, written from how the
// callers in src/ use them.
using System;
using System.Collections.Generic;
using System.Drawing;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;

namespace SourceGrid.Cells
{
    /// <summary>A text cell: its Value is shown as text and edited by its Editor.</summary>
    public class Cell
    {
        private readonly List<ControllerBase> controllers = new List<ControllerBase>();
        private object value;
        private Views.Cell view = new Views.Cell();

        /// <summary>A cell whose editor edits text and converts it to <paramref name="type"/>.</summary>
        public Cell(object value, Type type)
            : this(value, new TypeEditor(type))
        {
        }

        public Cell(object value, EditorBase editor)
        {
            this.value = value;
            Editor = editor;
        }

        /// <summary>Kept as given, not converted. Setting a different value redraws the cell and
        /// raises OnValueChanged for the cell's and then the grid's controllers.</summary>
        public object Value
        {
            get => value;
            set
            {
                if (!Equals(this.value, value))
                {
                    this.value = value;
                    Grid?.OnCellValueChanged(this);
                }
            }
        }

        public string DisplayText => value == null ? string.Empty : value.ToString();

        public object Tag { get; set; }

        public string ToolTipText { get; set; }

        /// <summary>How the cell is drawn. Each new cell has a view of its own.</summary>
        public Views.Cell View
        {
            get => view;
            set
            {
                view = value;
                Grid?.Invalidate();
            }
        }

        /// <summary>Edits the value; null, or EnableEdit false, makes the cell read-only.</summary>
        public EditorBase Editor { get; set; }

        public void AddController(ControllerBase controller) => controllers.Add(controller);

        internal IEnumerable<ControllerBase> Controllers => controllers.ToArray();

        internal RowInfo Row { get; set; }

        internal int Column { get; set; }

        internal Grid Grid => Row?.Grid;

        internal Position Position => new Position(Row == null ? -1 : Row.Index, Column);

        internal virtual int MeasureWidth(Graphics graphics, Font font) => (int)Math.Ceiling(graphics.MeasureString(DisplayText, font).Width);

        internal virtual void DrawContent(Graphics graphics, Rectangle bounds, Font font, Color color, StringFormat format)
        {
            using (Brush brush = new SolidBrush(color))
            {
                graphics.DrawString(DisplayText, font, brush, bounds, format);
            }
        }
    }

    /// <summary>A check box cell: its Value is a bool that a click on the cell toggles.</summary>
    public class CheckBox : Cell
    {
        private const int BoxSize = 13;
        private const int CaptionGap = 4;
        private readonly string caption;

        public CheckBox(string caption, bool checkedValue)
            : base(checkedValue, new TypeEditor(typeof(bool)) { EditableMode = 0 })
        {
            this.caption = caption ?? string.Empty;
        }

        internal void Toggle() => Value = !(Value is bool isChecked && isChecked);

        internal override int MeasureWidth(Graphics graphics, Font font)
        {
            return BoxSize + (caption.Length == 0 ? 0 : CaptionGap + (int)Math.Ceiling(graphics.MeasureString(caption, font).Width));
        }

        internal override void DrawContent(Graphics graphics, Rectangle bounds, Font font, Color color, StringFormat format)
        {
            int free = bounds.Width - MeasureWidth(graphics, font);
            int left = bounds.Left + (format.Alignment == StringAlignment.Center ? free / 2 : format.Alignment == StringAlignment.Far ? free : 0);
            Rectangle box = new Rectangle(left, bounds.Top + (bounds.Height - BoxSize) / 2, BoxSize - 1, BoxSize - 1);
            graphics.FillRectangle(Brushes.White, box);
            graphics.DrawRectangle(SystemPens.ControlDarkDark, box);
            using (Pen pen = new Pen(color, 2))
            using (Brush brush = new SolidBrush(color))
            using (StringFormat captionFormat = new StringFormat(format) { Alignment = StringAlignment.Near })
            {
                if (Value is bool isChecked && isChecked)
                {
                    graphics.DrawLines(pen, new[] { new Point(box.Left + 3, box.Top + 6), new Point(box.Left + 5, box.Top + 9), new Point(box.Left + 10, box.Top + 3) });
                }
                graphics.DrawString(caption, font, brush, Rectangle.FromLTRB(box.Right + CaptionGap, bounds.Top, bounds.Right, bounds.Bottom), captionFormat);
            }
        }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader(string text)
            : base(text, (EditorBase)null)
        {
            View = new Views.ColumnHeader();
        }

        /// <summary>Kept as set; the grid does not sort.</summary>
        public bool AutomaticSortEnabled { get; set; } = true;
    }
}

namespace SourceGrid.Cells.Views
{
    /// <summary>How a cell is drawn: text alignment, colour and font (an empty ForeColor or a
    /// null Font takes the grid's) and an optional background element.</summary>
    public class Cell
    {
        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleLeft;

        public Color ForeColor { get; set; } = Color.Empty;

        public Font Font { get; set; }

        public DevAge.Drawing.VisualElements.ColumnHeader Background { get; set; }

        internal StringFormat CreateStringFormat()
        {
            StringAlignment[] positions = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
            return new StringFormat(StringFormatFlags.NoWrap)
            {
                Alignment = positions[(int)TextAlignment % 3],
                LineAlignment = positions[(int)TextAlignment / 3],
                Trimming = StringTrimming.EllipsisCharacter
            };
        }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader()
        {
            Background = new DevAge.Drawing.VisualElements.ColumnHeader();
            TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
        }
    }
}
