// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A grid column whose cells show their value (0 to 100) as a progress bar. Before each cell is
    /// painted the column's Value is set to that cell's value and BeforeCellPaint is raised, so that
    /// a handler can set Text (and ColorTable) for that cell; the bar is then drawn from ChunkColor
    /// to ChunkColor2, with Text on it when TextVisible is on.
    /// </summary>
    public class DataGridViewProgressBarXColumn : DataGridViewTextBoxColumn
    {
        public DataGridViewProgressBarXColumn()
        {
            CellTemplate = new DataGridViewProgressBarXCell();
        }

        public event EventHandler<BeforeCellPaintEventArgs> BeforeCellPaint;

        public Color ChunkColor { get; set; } = Color.Green;

        public Color ChunkColor2 { get; set; } = Color.LimeGreen;

        public eProgressBarItemColor ColorTable { get; set; }

        public eDotNetBarStyle Style { get; set; }

        /// <summary>The text drawn on the bar of the cell being painted.</summary>
        public string Text { get; set; } = "";

        public bool TextVisible { get; set; }

        /// <summary>The value of the cell being painted.</summary>
        public int Value { get; private set; }

        internal void PrepareCell(int rowIndex, int value)
        {
            Value = value;
            BeforeCellPaint?.Invoke(this, new BeforeCellPaintEventArgs(rowIndex, Index));
        }
    }

    /// <summary>Data of BeforeCellPaint. The forms read the column, not these arguments.</summary>
    public class BeforeCellPaintEventArgs : EventArgs
    {
        internal BeforeCellPaintEventArgs(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        internal int RowIndex { get; }

        internal int ColumnIndex { get; }
    }

    /// <summary>The cell of a DataGridViewProgressBarXColumn.</summary>
    internal class DataGridViewProgressBarXCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            DataGridViewProgressBarXColumn column = OwningColumn as DataGridViewProgressBarXColumn;
            if (column == null)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            int percent = ToPercent(value);
            column.PrepareCell(rowIndex, percent);

            // Background and border as for any cell, but no value text.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~(DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.SelectionBackground));

            Rectangle inner = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, Math.Max(0, cellBounds.Width - 5), Math.Max(0, cellBounds.Height - 5));
            if (inner.Width <= 0 || inner.Height <= 0)
            {
                return;
            }
            graphics.FillRectangle(SystemBrushes.Window, inner);
            int filled = inner.Width * Math.Max(0, Math.Min(100, column.Value)) / 100;
            if (filled > 0)
            {
                Rectangle bar = new Rectangle(inner.X, inner.Y, filled, inner.Height);
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(inner.X, inner.Y, inner.Width, inner.Height + 1), column.ChunkColor, column.ChunkColor2, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, bar);
                }
            }
            graphics.DrawRectangle(SystemPens.ControlDark, inner);
            if (column.TextVisible && !string.IsNullOrEmpty(column.Text))
            {
                TextRenderer.DrawText(graphics, column.Text, cellStyle.Font, inner, cellStyle.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }

        private static int ToPercent(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return 0;
            }
            try
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return 0;
            }
            catch (InvalidCastException)
            {
                return 0;
            }
            catch (OverflowException)
            {
                return 0;
            }
        }
    }
}
