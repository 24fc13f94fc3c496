/*
 * Reports whether this is the first running instance by creating a named mutex from the
 * executable's module name, scoped per session (Local) or machine-wide (Global, also used for any
 * unlisted value).
 */
using System.Diagnostics;
using System.Threading;

namespace SSDWidget
{
    public class ProcessChecker
    {
        private static Mutex instanceMutex;

        public static bool IsProcessing(ProcessCheckRange type)
        {
            string name = Process.GetCurrentProcess().MainModule.ModuleName;
            string range = string.Empty;
            bool created;

            switch (type)
            {
                case ProcessCheckRange.Local:
                    range = @"Local\";
                    break;
                case ProcessCheckRange.Global:
                default:
                    range = @"Global\";
                    break;
            }

            // created is false when another instance already holds this name.
            instanceMutex = new Mutex(true, range + name, out created);

            return created;
        }
    }
}
