/*
 * Flow-layout panel exported through MEF as the side menu. Its menu items are its child controls,
 * so every IMenuItem passed in must be a Control, and item order follows child order.
 */
namespace Calsarix.Core.Controls
{
    using System.ComponentModel.Composition;
    using System.Windows.Forms;
    using Contracts;

    [Export("SideMenu", typeof(IMenu))]
    public class SideMenuControl : FlowLayoutPanel, IMenu
    {
        /// <summary>
        /// Kept only for the Header property; nothing here draws it.
        /// </summary>
        private string header;
        public int Count
        {
            get { return this.Controls.Count; }
        }

        public string Header
        {
            get { return this.header; }
            set { this.header = value; }
        }

        public SideMenuControl()
        {
            this.Dock = DockStyle.Fill;
        }

        public void AddItem(IMenuItem menuItem, int index)
        {
            // The index is ignored, so the item is always appended after the existing children.
            this.Controls.Add((Control)menuItem);
        }

        public void RemoveItem(IMenuItem menuItem)
        {
            this.Controls.Remove((Control)menuItem);
        }

        public IMenuItem this[int index]
        {
            get { return (IMenuItem)this.Controls[index]; }
            set
            {
                // The replacement is appended, then moved back to the removed item's position with
                // SetChildIndex.
                this.Controls.RemoveAt(index);
                this.Controls.Add((Control)value);
                this.Controls.SetChildIndex((Control)value, index);
            }
        }
    }
}
