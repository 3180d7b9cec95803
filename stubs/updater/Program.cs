// Stand-in for updater.exe, the outside program that csupdater (004 Updater) runs from the console
// folder to apply a console patch. It can't apply one: it appends its name and each argument it
// got, one a line, to updater.log in its working folder and exits 0.
using System;
using System.IO;
using System.Reflection;

internal static class Program
{
    private static int Main(string[] args)
    {
        using (StreamWriter log = new StreamWriter("updater.log", true))
        {
            log.WriteLine(Path.GetFileName(Assembly.GetExecutingAssembly().Location));
            foreach (string arg in args)
            {
                log.WriteLine(arg);
            }
        }
        return 0;
    }
}
