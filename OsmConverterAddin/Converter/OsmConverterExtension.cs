/*
 * Adds an "OSM Binary Converter" item to the host's application menu on Initialize, and opens a
 * converter window each time it is chosen. Windows run on one background thread that hosts a GTK
 * main loop, started on the first open. Later opens queue a new window onto that loop, and Unload
 * asks the loop to quit.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using Calsarix.Library;
using Calsarix.Contracts;

namespace Calsarix.Osm.Converter
{
    [Export(typeof(IExtension))]
    public class OsmConverterExtension : IExtension
    {
        [Import]
        private IMenuService menuService = null;

        [Import]
        private IApplicationService appService = null;

        /// <summary>
        /// Set on the first open and never reset; a non-null value means the GTK loop thread
        /// already exists.
        /// </summary>
        private Thread gtkThread;

        public void Initialize()
        {
            registreToMenu();
        }

        public void Unload()
        {
            if (gtkThread != null)
                Gtk.Application.Invoke((s, e) => Gtk.Application.Quit());
        }

        private void registreToMenu()
        {
            IMenuCommand command = new MenuCommand()
            {
                Header = "OSM Binary Converter",
                IsEnabled = true,
                RegistreAfter = "Recent Maps",
                RegistreBefore = "Exit",
                Action = (parametr) => openConverterDialog()
            };
            menuService.RegisterMenuItem(MenuType.ApplicationMenu, command);
        }

        private void openConverterDialog()
        {
            if (gtkThread != null)
            {
                Gtk.Application.Invoke((s, e) => showConverterWindow());
                return;
            }

            // Init must come before the window is created, and Run blocks this thread until Quit
            // is invoked.
            gtkThread = new Thread(() =>
            {
                Gtk.Application.Init();
                showConverterWindow();
                Gtk.Application.Run();
            }) { IsBackground = true };
            gtkThread.Start();
        }

        private void showConverterWindow()
        {
            var window = new ConvertWindow() { Title = "OSM Binary Converter" };
            window.Show();
        }
    }
}
