using System.Windows.Forms;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Calsarix.Contracts;

namespace Calsarix.WinForm
{
    /// <summary>
    /// Composes the application with MEF, runs the main window, and on exit releases services,
    /// extensions and the container.
    /// </summary>
    class StartUp
    {
        private CompositionContainer compositionContainer;

        #region Imports

        [Import]
        private IFileService fileService = null;

        [Import(typeof(IExtensionManager))]
        public IExtensionManager ExtensionManager { get; set; }

        /// <summary>
        /// Matched by the IMainWindow contract but typed as MainForm, so the exported part must be
        /// a MainForm.
        /// </summary>
        [Import(typeof(IMainWindow))]
        public MainForm MainWindow { get; set; }

        #endregion

        public void Run()
        {
            if (Compose())
            {
                // Extensions are initialised after composition and before the message loop starts.
                ExtensionManager.InitializeExtensions();

                MainWindow.FormClosed += new FormClosedEventHandler(MainWindow_FormClosed);
                Application.Run(MainWindow);
            }
            else
            {
                // Composition failed, so the imports may be unset; shutDown checks each for null.
                this.shutDown();
            }
        }

        /// <summary>
        /// Wywoływane w momencie wyłączenia aplikacji (z powodu zamknięcia MainWindow)
        /// Zwalnie wszystkie zasoby
        /// </summary>
        private void MainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the main window ends the application through the same cleanup path.
            this.shutDown();
        }

        /// <summary>
        /// Zamyka i zwalnia wszystkie udostępnione zasoby
        /// </summary>
        private void shutDown()
        {
            if (fileService != null)
                fileService.CloseAll();

            if (ExtensionManager != null)
                ExtensionManager.UnloadExtensions();

            if (this.compositionContainer != null)
                this.compositionContainer.Dispose();

            Application.Exit();
        }

        /// <summary>
        /// Funkcja odpowiada za importowanie zasobów z poza aplikacj (np. wtyczek)
        /// </summary>
        private bool Compose()
        {
            #region Create catalog(s)

            var catalog = new AggregateCatalog(
              new AssemblyCatalog(typeof(Core.Services.RenderService).Assembly),
              new AssemblyCatalog(Assembly.GetExecutingAssembly()),
              new DirectoryCatalog(@"Extensions", "*Addin.dll")
            );

            #endregion

            this.compositionContainer = new CompositionContainer(catalog);

            #region Generate CompositionBatch

            CompositionBatch compositionBatch = new CompositionBatch();
            // Adding this part lets the container satisfy this class's own imports, and through
            // them MainForm's.
            compositionBatch.AddPart(this);

            #endregion

            try
            {
                //Compose the parts in the batch
                compositionContainer.Compose(compositionBatch);
            }
            catch (CompositionException compositionException)
            {
                // The full exception text is shown; Run then shuts down instead of opening the
                // window.
                MessageBox.Show(compositionException.ToString(), "Composition Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

    }
}
