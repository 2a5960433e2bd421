/*
 * Flow layout panel exported as IStatusBar. Items are cast to Control, so every IStatusBarItem
 * passed in must be a Control, and their index in Controls sets their order in the bar.
 */
using System.Windows.Forms;
using Calsarix.Contracts;
using System.ComponentModel.Composition;

namespace Calsarix.Core.Controls
{
    [Export(typeof(IStatusBar))]
    public class StatusBarControl : FlowLayoutPanel, IStatusBar
    {
        public StatusBarControl()
        {
            this.Dock = DockStyle.Fill;
            this.Padding = new Padding(4, 5, 0, 4);
        }

        public int Count { get { return this.Controls.Count; } }

        public void InsertItem(int position, IStatusBarItem item)
        {
            this.Controls.Add((Control)item);
            // Add appends the item at the end, and SetChildIndex then moves it to position, which
            // places it in the flow.
            this.Controls.SetChildIndex((Control)item, position);
        }

        public void RemoveItem(IStatusBarItem item)
        {
            this.Controls.Remove((Control)item);
        }

        public void RemoveItemAt(int position)
        {
            this.Controls.RemoveAt(position);
        }

        public void Clear()
        {
            this.Controls.Clear();
        }
    }
}
