using System;
using System.ComponentModel.Composition;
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

        public void Initialize()
        {
            registreToMenu();
        }

        public void Unload()
        {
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
            var window = new ConvertWindow() { Title = "OSM Binary Converter" };
            window.Show();
        }
    }
}
