/*
 * The program's start: only the first copy in a session goes on, and it shows MainWindow, whose
 * closing ends the program.
 */
using System.Windows;

namespace SSDWidget
{
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // IsProcessing is true for the first copy only; a second copy ends at once.
            if (!ProcessChecker.IsProcessing(ProcessCheckRange.Local))
            {
                Shutdown();
                return;
            }

            new MainWindow().Show();
        }
    }
}
