/*
 * Starts the application by passing the first command-line argument, or null when there is none,
 * to a new TraceManagerController. It also lets the executable carry its dependent assemblies as
 * embedded resources. The constructor hooks AssemblyResolve before any startup code runs. When a
 * referenced assembly can't be found, the handler looks for a manifest resource named after it and
 * loads the assembly from those bytes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Lanberia.TraceManager;

namespace Lanberia.GUI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var traceManagerController = new TraceManagerController();

            if (e.Args.Length == 0)
            {
                traceManagerController.StartApplication(null);
            }
            else
            {
                traceManagerController.StartApplication(e.Args[0]);
            }

        }

        private Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();

            // Get the Name of the AssemblyFile
            var assemblyName = new AssemblyName(args.Name);
            var dllName = assemblyName.Name + ".dll";

            // Load from Embedded Resources - This function is not called if the Assembly is already
            // in the same folder as the app.
            if (!assemblyName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture))
            {
                // A culture-specific assembly gets a folder prefix, e.g. culture fr and name X
                // give the resource name "fr\X.dll".
                dllName = String.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\{1}", assemblyName.CultureInfo, dllName);
            }
            using (Stream stream = thisAssembly.GetManifestResourceStream(dllName))
            {
                // Returning null leaves the assembly unresolved for the runtime.
                if (stream == null)
                    return null;

                var assemblyData = new Byte[stream.Length];

                stream.Read(assemblyData, 0, assemblyData.Length);
                return Assembly.Load(assemblyData);
            }
        }
    }
}
