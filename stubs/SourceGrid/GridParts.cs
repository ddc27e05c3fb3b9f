// Stand-in replacement for the SourceGrid library's positions, rows, columns and selection,
// written from how the callers in src/ use them.
using System;
using System.Collections.Generic;
using System.Linq;
using SourceGrid.Cells;

namespace SourceGrid
{
    public enum GridSelectionMode
    {
        Cell,
        Row,
        Column
    }

    /// <summary>Kept as set; it changes nothing here.</summary>
    public enum CellOptimizeMode
    {
        ForRows
    }

    [Flags]
    public enum AutoSizeMode
    {
        EnableAutoSize = 1,
        EnableStretch = 2,
        EnableAutoSizeView = 4
    }

    /// <summary>What starts editing a cell. Focus is a click making the cell active; AnyKey is
    /// typing a character, which starts the edited text.</summary>
    [Flags]
    public enum EditableMode
    {
        Focus = 1,
        SingleClick = 2,
        DoubleClick = 4,
        AnyKey = 8,
        F2Key = 16
    }

    public struct Position
    {
        public Position(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }

        public int Column { get; }

        internal bool SameAs(Position other) => Row == other.Row && Column == other.Column;
    }

    public struct CellContext
    {
        internal CellContext(Cell cell)
        {
            Position = cell.Position;
            Cell = cell;
        }

        public Position Position { get; }

        public Cell Cell { get; }

        public object Value => Cell?.Value;
    }

    /// <summary>A row; Index follows the row as rows above it come and go, and is -1 once the
    /// row is removed.</summary>
    public class RowInfo
    {
        internal RowInfo(Grid grid, int columns)
        {
            Grid = grid;
            Cells = new Cell[columns];
        }

        public int Index { get; internal set; }

        internal Grid Grid { get; set; }

        internal Cell[] Cells;
    }

    public class RowInfoCollection
    {
        private readonly Grid grid;
        private readonly List<RowInfo> rows = new List<RowInfo>();

        internal RowInfoCollection(Grid grid)
        {
            this.grid = grid;
        }

        public int Count => rows.Count;

        public RowInfo this[int index] => rows[index];

        public void Insert(int index)
        {
            grid.EndEditing(true);
            rows.Insert(index, new RowInfo(grid, grid.ColumnsCount));
            Renumber();
            grid.Selection.OnRowInserted(index);
            grid.UpdateLayout();
        }

        /// <summary>Removes the row at index (an edit in it is cancelled); the rows below move up.</summary>
        public void Remove(int index)
        {
            RowInfo row = rows[index];
            grid.EndEditing(grid.EditingCell?.Row != row);
            rows.RemoveAt(index);
            row.Index = -1;
            row.Grid = null;
            Renumber();
            grid.Selection.OnRowRemoved(index);
            grid.UpdateLayout();
        }

        internal void SetColumnsCount(int count)
        {
            foreach (RowInfo row in rows)
            {
                Array.Resize(ref row.Cells, count);
            }
        }

        private void Renumber()
        {
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Index = i;
            }
        }
    }

    public class ColumnInfo
    {
        private int width = 80;

        /// <summary>Setting it also sets the width that StretchToFit starts from.</summary>
        public int Width
        {
            get => width;
            set
            {
                width = BaseWidth = value;
                Grid.Invalidate();
            }
        }

        public AutoSizeMode AutoSizeMode { get; set; } = AutoSizeMode.EnableAutoSize | AutoSizeMode.EnableStretch;

        internal int BaseWidth { get; private set; } = 80;

        internal Grid Grid { get; set; }

        internal void SetStretchedWidth(int value) => width = value;
    }

    public class ColumnInfoCollection
    {
        private readonly Grid grid;
        private readonly List<ColumnInfo> columns = new List<ColumnInfo>();

        internal ColumnInfoCollection(Grid grid)
        {
            this.grid = grid;
        }

        public ColumnInfo this[int index] => columns[index];

        internal int Count => columns.Count;

        /// <summary>Shares the room left in the grid's width among the columns with
        /// EnableStretch; with no room left every column has its own width again.</summary>
        public void StretchToFit()
        {
            List<ColumnInfo> stretchable = columns.Where(c => (c.AutoSizeMode & AutoSizeMode.EnableStretch) != 0).ToList();
            int room = grid.CellsBounds.Width - columns.Sum(c => c.BaseWidth);
            foreach (ColumnInfo column in columns)
            {
                column.SetStretchedWidth(column.BaseWidth);
            }
            for (int i = 0; room > 0 && i < stretchable.Count; i++)
            {
                int share = room / stretchable.Count + (i < room % stretchable.Count ? 1 : 0);
                stretchable[i].SetStretchedWidth(stretchable[i].BaseWidth + share);
            }
            grid.Invalidate();
        }

        internal void SetCount(int count)
        {
            if (columns.Count > count)
            {
                columns.RemoveRange(count, columns.Count - count);
            }
            while (columns.Count < count)
            {
                columns.Add(new ColumnInfo { Grid = grid });
            }
        }
    }

    /// <summary>The active cell, and the selected range from the anchor cell to it.</summary>
    public class GridSelection
    {
        private static readonly Position None = new Position(-1, -1);
        private readonly Grid grid;
        private Position anchor = None;

        internal GridSelection(Grid grid)
        {
            this.grid = grid;
        }

        /// <summary>Row is -1 when no cell is active.</summary>
        public Position ActivePosition { get; private set; } = None;

        /// <summary>Makes the cell active, scrolls to it and gives the grid the keyboard focus;
        /// with resetSelection only that cell (its row or column, by SelectionMode) is
        /// selected. A header or out-of-range position is refused.</summary>
        public bool Focus(Position position, bool resetSelection)
        {
            if (!grid.IsSelectable(position))
            {
                return false;
            }
            if (!position.SameAs(ActivePosition))
            {
                grid.EndEditing(true);
            }
            ActivePosition = position;
            if (resetSelection || anchor.Row < 0)
            {
                anchor = position;
            }
            grid.ScrollIntoView(position.Row);
            if (grid.CanFocus && !grid.ContainsFocus)
            {
                grid.Focus();
            }
            grid.Invalidate();
            return true;
        }

        /// <summary>Selects the row and makes it active, in the active column or else column 0.</summary>
        public bool FocusRow(int row) => Focus(new Position(row, Math.Max(ActivePosition.Column, 0)), true);

        public RangeRegion GetSelectionRegion()
        {
            IEnumerable<int> rows = Enumerable.Range(0, grid.RowsCount)
                .Where(row => Enumerable.Range(0, grid.ColumnsCount).Any(column => Contains(row, column)));
            return new RangeRegion(rows.ToArray());
        }

        /// <summary>Moves the active cell, keeping the anchor: the selection grows to it.</summary>
        internal void ExtendTo(Position position)
        {
            Position kept = anchor;
            if (Focus(position, false) && kept.Row >= 0)
            {
                anchor = kept;
            }
        }

        internal bool Contains(int row, int column)
        {
            if (anchor.Row < 0 || row < grid.FixedRows)
            {
                return false;
            }
            bool inRows = row >= Math.Min(anchor.Row, ActivePosition.Row) && row <= Math.Max(anchor.Row, ActivePosition.Row);
            bool inColumns = column >= Math.Min(anchor.Column, ActivePosition.Column) && column <= Math.Max(anchor.Column, ActivePosition.Column);
            switch (grid.SelectionMode)
            {
                case GridSelectionMode.Row:
                    return inRows;
                case GridSelectionMode.Column:
                    return inColumns;
                default:
                    return inRows && inColumns;
            }
        }

        internal void OnRowInserted(int index)
        {
            anchor = Shift(anchor, index, 1);
            ActivePosition = Shift(ActivePosition, index, 1);
        }

        /// <summary>Removing the active row or the anchor row clears the selection.</summary>
        internal void OnRowRemoved(int index)
        {
            bool hit = anchor.Row == index || ActivePosition.Row == index;
            anchor = hit ? None : Shift(anchor, index + 1, -1);
            ActivePosition = hit ? None : Shift(ActivePosition, index + 1, -1);
        }

        private static Position Shift(Position position, int fromRow, int delta)
        {
            return position.Row >= fromRow ? new Position(position.Row + delta, position.Column) : position;
        }
    }

    public class RangeRegion
    {
        private readonly int[] rows;

        internal RangeRegion(int[] rows)
        {
            this.rows = rows;
        }

        /// <summary>The rows holding a selected cell, in ascending order.</summary>
        public int[] GetRowsIndex() => (int[])rows.Clone();
    }
}
