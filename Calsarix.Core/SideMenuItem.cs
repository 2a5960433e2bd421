/*
 * Square owner-drawn button that acts as a menu item. Clicking runs its command when the command
 * has an Action, and otherwise pops up a context menu of child items at the button's right edge.
 * Child items live in that ContextMenu, so each must be a MenuItem such as SubMenuItem. Assigning
 * a command copies its enabled state and header into the button once.
 */
namespace Calsarix.Core
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Contracts;
    using Library.Style;

    public class SideMenuItem : Button, IMenuItem
    {
        private IMenuCommand command;
        /// <summary>
        /// Holds the child items shown when the command has no Action; created in the constructor,
        /// so it is never null.
        /// </summary>
        private ContextMenu subMenu;

        public int ItemCount
        {
            get { return this.subMenu.MenuItems.Count; }
        }

        public IMenuCommand Command
        {
            get { return this.command; }

            set
            {
                this.command = value;

                // A null command leaves Enabled and Text unchanged; later changes to the command's
                // IsEnabled or Header are not picked up.
                if (this.command != null)
                {
                    this.Enabled = this.Command.IsEnabled;
                    this.Text = this.command.Header;
                }
            }
        }

        public SideMenuItem()
        {
            this.Width = 44;
            this.Height = 44;
            this.Margin = new Padding(3, 5, 0, 0);
            this.ForeColor = Color.WhiteSmoke;
            this.BackColor = Color.FromArgb(77, 77, 77);
            // Subscribed once in the parameterless constructor, which the command overload chains
            // to, so each instance has one handler.
            this.Click += this.menuItem_Activated;
            this.subMenu = new ContextMenu();
        }

        public SideMenuItem(IMenuCommand command) 
            : this()
        {
            this.Command = command;
        }

        public void AddItem(IMenuItem item, int index)
        {
            // Inserts at the given index, which must lie between 0 and the current item count; the
            // cast fails for items that are not MenuItem.
            this.subMenu.MenuItems.Add(index, (MenuItem)item);
        }

        public void RemoveItem(IMenuItem item)
        {
            this.subMenu.MenuItems.Remove((MenuItem)item);
        }

        private void menuItem_Activated(object sender, EventArgs e)
        {
            // A button with no command does nothing when clicked.
            if (this.Command == null)
            {
                return;
            }

            if (this.Command.Action != null)
            {
                this.Command.Execute();
            }
            else
            {
                // Point (Width, 0) is in button coordinates, so the popup opens at the top right
                // corner.
                this.subMenu.Show(this, new Point(this.Width, 0));
            }
        }

        public IMenuItem this[int index]
        {
            get { return (IMenuItem)this.subMenu.MenuItems[index]; }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            this.drawBaseShape(pevent.Graphics);
        }

        private void drawBaseShape(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The whole client area is cleared to the dark colour first, so the corners outside
            // the rounded shape take that colour.
            graphics.Clear(StyleHelper.CreateColor("#383838"));
            using (SolidBrush backgroundBrush = new SolidBrush(this.BackColor))
            {
                graphics.FillRoundedRectangle(
                    backgroundBrush,
                    0, 0, this.Width, this.Height, 7);
            }

            using (StringFormat format = new StringFormat
              {
                Alignment = StringAlignment.Center
              })
            using (Font font = new Font("Verdana", 14, System.Drawing.FontStyle.Bold))
            {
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
