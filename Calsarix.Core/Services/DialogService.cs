/*
 * Shows modal message boxes and file dialogs for the rest of the application. The service keeps no
 * state, so IsInitialized always returns true and its initialize and unload methods do nothing.
 */
using System.Windows.Forms;
using System.ComponentModel.Composition;
using Calsarix.Contracts;

namespace Calsarix.Core.Services
{
    [Export(typeof(IDialogService))]
    public class DialogService : IDialogService
    {
        #region Public Methods

        public bool IsInitialized
        {
            get { return true; }
        }
        
        public void InitializeService()
        {

        }


        public void UnloadService()
        {

        }

        public void ShowErrorDialog(string text)
        {
            // This overload always uses the caption Error.
            MessageBox.Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowErrorDialog(string title, string text)
        {
            MessageBox.Show(text, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public bool OpenFileDialog(string filter, out string fileName, out int filterIndex)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = filter;

                // ShowDialog blocks until the user closes the dialog.
                DialogResult dlgResult = dlg.ShowDialog();
                // The file name and the one-based filter index are copied out even when the user
                // cancels, so callers must check the return value before they use them.
                fileName = dlg.FileName;
                filterIndex = dlg.FilterIndex;

                // Returns true only when the user confirmed with OK.
                return (dlgResult == DialogResult.OK);
            }
        }

        public bool SaveFileDialog(string filter, out string fileName, out int filterIndex)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = filter;

                // Works the same way as OpenFileDialog: the outputs are always set, and the return
                // value says whether the user confirmed.
                DialogResult dlgResult = dlg.ShowDialog();
                fileName = dlg.FileName;
                filterIndex = dlg.FilterIndex;

                return (dlgResult == DialogResult.OK);
            }
        }

        #endregion
    }
}
