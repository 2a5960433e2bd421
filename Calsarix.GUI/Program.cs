/*
 * Configures log4net from the application config, then runs a new StartUp.
 */
namespace Calsarix.WinForm
{
    using System;

    static class Program
    {
        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            new StartUp().Run();
        }
    }
}
