/*
 * Label used as a status bar item. It carries an id, a type and an optional menu command, and the
 * command's header becomes its text.
 */
using System.Windows.Forms;
using Calsarix.Contracts;
using Calsarix.Library.Style;

namespace Calsarix.Core.Controls
{
    public class StatusBarItem : Label, IStatusBarItem
    {
        IMenuCommand command;

        public int ID { get; private set; }
        public IMenuCommand Command
        {
            get { return this.command; }
            // A null command is ignored and the previous command and text are kept, so the
            // two-argument constructor leaves the label's text unchanged.
            set { if (value != null) { this.command = value; this.Text = this.command.Header; } }
        }
        public string Text { get { return base.Text; } set { base.Text = value; } }
        public int Position { get; set; }
        public StatusBarItemType Type { get; private set; }
        
        public StatusBarItem(int id, StatusBarItemType type)
            :this(id, type, null)
        {
        }

        public StatusBarItem(int id, StatusBarItemType type, IMenuCommand command)
        {
            this.ID = id;
            this.Type = type;
            this.Command = command;

            this.AutoSize = true;
            // Font height and color are fixed here and set the look of every status bar item
            // created through this constructor.
            this.FontHeight = 11;
            this.ForeColor = StyleHelper.CreateColor("#c5c5c5");
        }
    }
}
