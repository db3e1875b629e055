// Stand-in for the DevComponents DotNetBar library (not the real library), written from the callers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// A small busy indicator: while IsRunning, a ring of dots turns, the lit dot drawn in
    /// ProgressColor. When it is not running it draws nothing but its background. The progress
    /// text properties are kept, not drawn.
    /// </summary>
    public class CircularProgress : Control
    {
        private const int DotCount = 8;

        private readonly ElementStyle _backgroundStyle = new ElementStyle();
        private readonly Timer _timer = new Timer();
        private bool _isRunning;
        private int _step;

        public CircularProgress()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            _timer.Interval = 100;
            _timer.Tick += (s, e) =>
            {
                _step = (_step + 1) % DotCount;
                Invalidate();
            };
        }

        public ElementStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                _timer.Enabled = value;
                Invalidate();
            }
        }

        public Color PieBorderDark { get; set; }
        public Color PieBorderLight { get; set; }
        public eCircularProgressType ProgressBarType { get; set; }
        public Color ProgressColor { get; set; } = Color.DarkSlateGray;
        public string ProgressText { get; set; }
        public Color ProgressTextColor { get; set; }
        public string ProgressTextFormat { get; set; }
        public bool ProgressTextVisible { get; set; }
        public Color SpokeBorderDark { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public int Value { get; set; }

        /// <summary>
        /// This stub ignores ProgressBarType, Value, Style and the pie and spoke border colours,
        /// and always draws a ring of dots while running. DotNetBar's CircularProgress draws the
        /// shape that ProgressBarType names.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_isRunning)
            {
                return;
            }
            Rectangle r = ClientRectangle;
            int size = Math.Min(r.Width, r.Height);
            if (size < 6)
            {
                return;
            }
            float radius = size / 2f - size / 8f;
            float dot = Math.Max(2f, size / 6f);
            PointF centre = new PointF(r.Width / 2f, r.Height / 2f);
            for (int i = 0; i < DotCount; i++)
            {
                double angle = 2 * Math.PI * i / DotCount;
                float x = centre.X + radius * (float)Math.Cos(angle) - dot / 2;
                float y = centre.Y + radius * (float)Math.Sin(angle) - dot / 2;
                using (SolidBrush brush = new SolidBrush(i == _step ? ProgressColor : Color.FromArgb(80, ProgressColor)))
                {
                    e.Graphics.FillEllipse(brush, x, y, dot, dot);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
