/*
 * Turns a side-menu button into the application's top menu header. It inherits SideMenuItem's
 * context-menu item storage and exposes that storage through IMenu. It also replaces the standard
 * button look with its own painting: a dark clear, a rounded fill in its blue BackColor, and
 * centred bold text.
 */
namespace Calsarix.Core.Controls
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Contracts;
    using Library.Style;

    public class ApplicationMenuControl : SideMenuItem, IMenu
    {
        /// <summary>
        /// Forwards to the inherited ItemCount, which counts entries in the base class's context
        /// menu, not child controls.
        /// </summary>
        public int Count
        {
            get { return this.ItemCount; }
        }

        /// <summary>
        /// Header and Text are the same value, so changing Header changes the caption OnPaint
        /// draws.
        /// </summary>
        public string Header
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public ApplicationMenuControl()
        {
            this.Width = 47;
            this.BackColor = Color.FromArgb(49, 96, 165);
            this.Margin = new Padding(0, 5, 0, 0);
        }

        public new IMenuItem this[int index]
        {
            // Reads through to the base indexer, which casts the context-menu entry at that
            // position to IMenuItem.
            get { return base[index]; }
            set { }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            this.drawBaseShape(pevent.Graphics);
        }

        private void drawBaseShape(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
 
            graphics.Clear(StyleHelper.CreateColor("#383838"));
            using (SolidBrush backgroundBrush = new SolidBrush(this.BackColor))
            {
                // Passes four trailing values where SideMenuItem passes a single 7, so this
                // header's outline differs from a plain side-menu button.
                graphics.FillRoundedRectangle(
                    backgroundBrush,
                    0, 0, this.Width, this.Height, 1, 7, 7, 1);
            }
 
            using (StringFormat format = new StringFormat
                {
                    Alignment = StringAlignment.Center
                })
            using (Font font = new Font("Verdana", 14, System.Drawing.FontStyle.Bold))
            {
                // With StringAlignment.Center the x value Width / 2 is the text's horizontal
                // centre; y is a fixed 11 pixels, so the caption does not follow the control's
                // height.
                graphics.DrawString(
                    this.Text,
                    font,
                    Brushes.WhiteSmoke,
                    this.Width / 2,
                    11,
                    format);
            }
        }
    }
}
