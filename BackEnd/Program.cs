/*
 * Starts the back end by composing itself with a catalog of its own assembly and add-in DLLs,
 * which supplies the extension manager. It then initializes all extensions, waits for Enter on the
 * console and unloads them.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Calsarix.Contracts;

namespace Calsarix.BackEnd
{
    class Program
    {
        private CompositionContainer compositionContainer;

        [Import(typeof(IExtensionManager))]
        public IExtensionManager ExtensionManager { get; set; }

        /// <summary>
        /// Close runs only after Run returns, which happens once a line is read from the console.
        /// </summary>
        static void Main(string[] args)
        {
            var application = new Program();
            application.Run();
            application.Close();
        }

        public void Run()
        {
            Console.WriteLine("Starting services...");

            if (compose())
            {
                try
                {
                    ExtensionManager.InitializeExtensions();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            Console.WriteLine("All services running...");
            Console.ReadLine();
        }

        public void Close()
        {
            // ExtensionManager stays null when composition failed, so nothing is unloaded in that
            // case.
            if (ExtensionManager != null)
                ExtensionManager.UnloadExtensions();
        }

        private bool compose()
        {
            // Add-ins are loaded from the Extensions folder, taking only files whose names end in
            // Addin.dll.
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(Assembly.GetExecutingAssembly()), 
                new DirectoryCatalog("Extensions", "*Addin.dll"));

            compositionContainer = new CompositionContainer(catalog);

            var batch = new CompositionBatch();
            // Adding this instance as a part lets the container satisfy its ExtensionManager
            // import during Compose.
            batch.AddPart(this);

            try
            {
                compositionContainer.Compose(batch);
            }
            catch (CompositionException compositionException)
            {
                Console.WriteLine(compositionException.ToString());
                return false;
            }

            return true;
        }

    }
}
