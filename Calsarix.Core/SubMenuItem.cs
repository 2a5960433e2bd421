/*
 * Context-menu entry bound to a command: the command's header becomes its text, its enabled state
 * is copied once at construction, and a click executes it. It can hold child entries, making it a
 * cascading submenu.
 */
namespace Calsarix.Core
{
    using System;
    using System.Windows.Forms;
    using Contracts;

    public class SubMenuItem : MenuItem, IMenuItem
    {
        private IMenuCommand command;

        public int ItemCount
        {
            get { return this.MenuItems.Count; }
        }

        public IMenuCommand Command
        {
            get { return this.command; }

            set
            {
                this.command = value;

                if (this.command != null)
                {
                    this.Text = this.command.Header;
                }
            }
        }

        public SubMenuItem(IMenuCommand command)
        {
            this.Command = command;
            this.Click += new EventHandler(this.menuItem_Activated);
            // Reads Command.IsEnabled, so the constructor needs a non-null command.
            this.Enabled = this.Command.IsEnabled;
        }

        private void menuItem_Activated(object sender, EventArgs e)
        {
            // Execute is called unconditionally, unlike SideMenuItem, which checks Action first.
            this.Command.Execute();
        }

        public IMenuItem this[int index]
        {
            get { return (IMenuItem)this.MenuItems[index]; }
        }

        public void AddItem(IMenuItem item, int index)
        {
            // The index is ignored and the item is appended; the cast fails for items that are not
            // MenuItem.
            this.MenuItems.Add((MenuItem)item);
        }

        public void RemoveItem(IMenuItem item)
        {
            this.MenuItems.Remove((MenuItem)item);
        }
    }
}
