using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Calsarix.WinForm;

namespace Calsarix.Tests
{
    /// <summary>
    /// Starts the GUI and the back end the way their programs do (StartUp and Program composition),
    /// each in a folder of its own with an Extensions/ folder.
    /// </summary>
    internal static class Hosts
    {
        /// <summary>
        /// Non-public instance members of the programs, reached by reflection.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A fresh working folder (settings.db, Style/) for the programs' relative files.
        /// </summary>
        public static string Folder()
        {
            // A unique folder per call; it is not deleted afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "calsarix-" + Guid.NewGuid());
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(folder, "Style"));
            File.Copy(Path.Combine(baseDirectory, "settings.db"), Path.Combine(folder, "settings.db"));
            File.Copy(Path.Combine(baseDirectory, "Style", "touristStyle.xml"), Path.Combine(folder, "Style", "touristStyle.xml"));
            // Changes the current folder for the whole process, so every later relative path
            // resolves here.
            Directory.SetCurrentDirectory(folder);
            return folder;
        }

        // MEF reads Extensions/ beside the program (here the test assembly) when the catalog is made
        private static void extensions(params string[] addins)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string extensionFolder = Path.Combine(baseDirectory, "Extensions");
            // The old folder is removed so that only the named addins are composed. GUI and back
            // end starts replace each other's set.
            if (Directory.Exists(extensionFolder))
                Directory.Delete(extensionFolder, true);
            Directory.CreateDirectory(extensionFolder);
            foreach (string addin in addins)
                File.Copy(Path.Combine(baseDirectory, addin + ".dll"), Path.Combine(extensionFolder, addin + ".dll"));
        }

        public static object StartGui(out MainForm mainWindow, out CompositionContainer container)
        {
            extensions("BackendConnectionAddin", "OsmAddin", "ProjectAddin", "OsmConverterAddin");
            Type startUpType = typeof(MainForm).Assembly.GetType("Calsarix.WinForm.StartUp");
            // True allows the non-public constructor.
            object startUp = Activator.CreateInstance(startUpType, true);
            // Compose reports failure by returning false, not by throwing.
            if (!(bool)startUpType.GetMethod("Compose", Private).Invoke(startUp, null))
                throw new InvalidOperationException("composition failed");
            ((Contracts.IExtensionManager)startUpType.GetProperty("ExtensionManager").GetValue(startUp)).InitializeExtensions();
            mainWindow = (MainForm)startUpType.GetProperty("MainWindow").GetValue(startUp);
            // Closing the window runs the same shutdown handler as the program.
            mainWindow.FormClosed += (FormClosedEventHandler)Delegate.CreateDelegate(
                typeof(FormClosedEventHandler), startUp, "MainWindow_FormClosed");
            container = (CompositionContainer)startUpType.GetField("compositionContainer", Private).GetValue(startUp);
            mainWindow.Show();
            // Processes the messages queued by Show, such as Load and layout, before the test goes
            // on.
            Application.DoEvents();
            return startUp;
        }

        public static void ExitGui(MainForm mainWindow)
        {
            MapTests.MenuCommand(mainWindow, "Exit").Execute();
            Application.DoEvents();
        }

        /// <summary>
        /// BackEnd.exe started from its output folder, as its user starts it, working in the current folder.
        /// </summary>
        public static Process StartBackEndProcess()
        {
            // BackEnd.exe is run under mono from the folder two levels above the test output.
            var startInfo = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "BackEnd", "BackEnd.exe"))
            {
                WorkingDirectory = Directory.GetCurrentDirectory(),
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            Process backEnd = Process.Start(startInfo);
            string line;
            // Lines printed before the readiness line are kept in Output.
            while ((line = backEnd.StandardOutput.ReadLine()) != null && line != "All services running...")
                Output.Add(line);
            // Adds the readiness line, or null when the output ended before it appeared.
            Output.Add(line);
            return backEnd;
        }

        /// <summary>
        /// Shared by all tests and never cleared.
        /// </summary>
        public static readonly List<string> Output = new List<string>();

        public static bool StopBackEndProcess(Process backEnd)
        {
            // An empty input line asks the back end to stop. If it has not exited after 10 s it is
            // killed, and the result is false.
            if (!backEnd.HasExited)
                backEnd.StandardInput.WriteLine();
            if (backEnd.WaitForExit(10000))
                return true;
            backEnd.Kill();
            return false;
        }

        /// <summary>
        /// The back end composed in this process from BackEnd.exe and Extensions/IpcAddin.dll, as its Program does.
        /// </summary>
        public static object StartBackEnd(out CompositionContainer container)
        {
            extensions("IpcAddin");
            Type programType = typeof(BackEnd.Database.NHibernateHelper).Assembly.GetType("Calsarix.BackEnd.Program");
            object program = Activator.CreateInstance(programType, true);
            if (!(bool)programType.GetMethod("compose", Private).Invoke(program, null))
                throw new InvalidOperationException("composition failed");
            container = (CompositionContainer)programType.GetField("compositionContainer", Private).GetValue(program);
            ((Contracts.IExtensionManager)programType.GetProperty("ExtensionManager").GetValue(program)).InitializeExtensions();
            return program;
        }

        /// <summary>
        /// Runs on a new thread: under Mono, opening a ServiceHost or calling a WCF client leaves an ambient transaction on
        /// its thread, which every SQLite connection opened there then joins and never commits.
        /// </summary>
        public static void OnNewThread(Action action)
        {
            Exception error = null;
            // The exception is caught on the thread and rethrown here with the original as its
            // inner exception, so the test still fails.
            var thread = new System.Threading.Thread(() => { try { action(); } catch (Exception e) { error = e; } });
            thread.Start();
            thread.Join();
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
        }

        public static T[] Controls<T>(Control parent)
        {
            // Depth first: descendants come before their parent.
            return parent.Controls.Cast<Control>().SelectMany(c => Controls<T>(c).Concat(c is T ? new[] { (T)(object)c } : new T[0])).ToArray();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Private).GetValue(owner);
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 15)
        {
            // Polls every 20 ms and pumps messages so that UI-thread work can finish. Returns
            // false on timeout.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
