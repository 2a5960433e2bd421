/*
 * Drives the main window built by Hosts.StartGui, with no back end running, through its controls
 * and by reflection. The first test checks the side and application menus, the status bar's
 * connection error and its log entry, the zoom buttons and wheel, pointer moves and dragging on
 * the map, and the full-screen toggle. The second registers menu items with before and after
 * anchors, plus submenu items by item and by header, then checks the resulting order. Each test
 * starts in a new working folder and ends by running the Exit command.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calsarix.Contracts;
using Calsarix.Core;
using Calsarix.Core.Controls;
using Calsarix.Library;
using Calsarix.WinForm;
using Xunit;

namespace Calsarix.Tests
{
    public class GuiTests
    {
        private static string[] headers(IMenu menu)
        {
            // Reads each item's command header by index, in display order.
            return Enumerable.Range(0, menu.Count).Select(i => menu[i].Command.Header).ToArray();
        }

        private static void mouse(MapControl map, string handler, MouseButtons button, int x, int y)
        {
            // The handlers are not public, so they are invoked by reflection with a one-click
            // event at (x, y) and no wheel delta.
            typeof(MapControl).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(map, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        [Fact]
        public void MainWindowOpensWithSideMenuMapStatusBarZoomAndFullScreen()
        {
            // Logging uses the GUI program's config, so the connection error is written to
            // Calsarix.log, which is read below.
            log4net.Config.XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Calsarix.GUI.exe.config")));
            Hosts.Folder();
            MainForm mainWindow;
            CompositionContainer container;
            // No back end is started, so the GUI's connection attempt fails.
            Hosts.StartGui(out mainWindow, out container);

            SideMenuItem[] sideMenu = Hosts.Controls<SideMenuItem>(mainWindow);
            Assert.Equal(new[] { "Li", "FS" }, sideMenu.Select(i => i.Text));
            // The first side item holds the application menu.
            Assert.Equal(new[] { "Open", "Recent Files", "OSM Binary Converter", "Exit" }, headers((ApplicationMenuControl)sideMenu[0]));
            MapControl map = Hosts.Controls<MapControl>(mainWindow).Single();
            StatusBarControl statusBar = Hosts.Controls<StatusBarControl>(mainWindow).Single();
            Assert.Contains("Cannot connect to the back end.", statusBar.Controls.Cast<Control>().Select(c => c.Text));
            // Flushing first makes sure any buffered entry has reached the file before it is read.
            log4net.LogManager.Flush(1000);
            Assert.Contains("ERROR Calsarix.Core.Services.LoggingService", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Calsarix.log")));

            Button plus = Hosts.Controls<Button>(mainWindow).Single(b => b.Text == "+");
            Button minus = Hosts.Controls<Button>(mainWindow).Single(b => b.Text == "-");
            Label zoomLabel = Hosts.Controls<Label>(mainWindow).Single(l => l.Name == "zoomLevelLabel");
            // Two clicks in and one out must end at zoom level 1.
            plus.PerformClick();
            plus.PerformClick();
            minus.PerformClick();
            Assert.Equal(1, map.ZoomLevel);
            Assert.StartsWith("1:", zoomLabel.Text);
            // the wheel goes no further out than zoom 1
            map.ScaleByWheel(100, 100, -120);
            Assert.Equal(1f, map.ScaleFactor);

            // A move with no button pressed updates the status bar with the pointer position.
            mouse(map, "OnMouseMove", MouseButtons.None, 100, 100);
            Assert.Contains(statusBar.Controls.Cast<Control>(), c => c.Text.StartsWith("Lon: "));
            var centre = map.MapCenter;
            // Dragging right and down by (60, 40) pulls the map with the pointer, so the centre
            // moves to lower longitude and higher latitude.
            mouse(map, "OnMouseDown", MouseButtons.Left, 100, 100);
            mouse(map, "OnMouseMove", MouseButtons.Left, 160, 140);
            mouse(map, "OnMouseUp", MouseButtons.Left, 160, 140);
            Assert.True(map.MapCenter.Longitude < centre.Longitude && map.MapCenter.Latitude > centre.Latitude);

            // The second side item toggles full screen; a second click must give back normal
            // window state with TopMost off.
            sideMenu[1].PerformClick();
            Assert.True(mainWindow.IsFullScreen);
            Assert.Equal(FormBorderStyle.None, mainWindow.FormBorderStyle);
            sideMenu[1].PerformClick();
            Assert.False(mainWindow.IsFullScreen);
            Assert.Equal(FormWindowState.Normal, mainWindow.WindowState);
            Assert.False(mainWindow.TopMost);

            Hosts.ExitGui(mainWindow);
        }

        [Fact]
        public void MenuServicePlacesItemsBeforeAndAfterTheNamedOnes()
        {
            Hosts.Folder();
            MainForm mainWindow;
            CompositionContainer container;
            Hosts.StartGui(out mainWindow, out container);
            IMenuService menuService = container.GetExportedValue<IMenuService>();

            // With both anchors Save lands right before Exit, which also keeps it after Open.
            menuService.RegisterMenuItem(MenuType.ApplicationMenu, new MenuCommand { Header = "Save", RegistreAfter = "Open", RegistreBefore = "Exit" });
            // A semicolon-separated anchor list: the missing header is skipped and First goes
            // before Open, at the top.
            menuService.RegisterMenuItem(MenuType.ApplicationMenu, new MenuCommand { Header = "First", RegistreBefore = "Missing;Open" });
            // After Exit, the last item, Last is appended at the end.
            menuService.RegisterMenuItem(MenuType.ApplicationMenu, new MenuCommand { Header = "Last", RegistreAfter = "Exit" });
            // The returned side item lets submenu items be added to it by reference.
            IMenuItem side = menuService.RegisterMenuItem(MenuType.SideMenu, new MenuCommand { Header = "Sd" });
            menuService.RegisterSubMenuItem(side, new MenuCommand { Header = "Sub" });
            // Adding by header reaches the same side item; the item appears only in the submenu,
            // where it comes before Sub although registered after it.
            menuService.RegisterSubMenuItem("Sd", new MenuCommand { Header = "Named" });

            Assert.Equal(new[] { "First", "Open", "Recent Files", "OSM Binary Converter", "Save", "Exit", "Last" },
                headers(Hosts.Controls<ApplicationMenuControl>(mainWindow).Single()));
            Assert.Contains(side, Hosts.Controls<SideMenuItem>(mainWindow));
            Assert.DoesNotContain(Hosts.Controls<SideMenuItem>(mainWindow), i => i.Text == "Named");
            Assert.Equal(new[] { "Named", "Sub" }, new[] { side[0].Command.Header, side[1].Command.Header });
            Hosts.ExitGui(mainWindow);
        }
    }
}
