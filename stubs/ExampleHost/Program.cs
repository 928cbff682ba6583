// Stand-in of the host CAD program: the shortest program that does the host's part. It opens the
// model folder given on its command line, loads the plug-in, calls the command that its
// MethodAttribute names, as the host does, and runs the message loop while the window is open.
namespace ExampleHost
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using Tekla.Technology.Akit;

    public static class Program
    {
        private const string Command = "ModelSharingChangeManagerPlugin.LaunchModelSharingChangeManager";

        [STAThread]
        public static int Main(string[] args)
        {
            Tekla.Structures.Model.Model.Open(args[0]);

            Assembly plugin = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ModelSharingChangeManager.dll"));
            MethodInfo command = plugin.GetTypes().SelectMany(type => type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .First(method => method.GetCustomAttribute<MethodAttribute>()?.Name == Command);
            int result = (int)command.Invoke(null, new object[] { string.Empty });

            Form window = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible);
            if (window != null)
            {
                Application.Run(window);
            }

            return result;
        }
    }
}
