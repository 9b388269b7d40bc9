using System;

namespace TordeNo.ReportingSyncer
{
    public partial class CommandLine
    {
        /// <summary>
        /// Prints how to call the program; shown for no argument, "/?" or "help".
        /// </summary>
        private void Prompt()
        {
            Console.WriteLine("Usage: ReportingSyncer /input:[directory] /taskid:[id] /taskname:[name] [/config:[file]]");
            Console.WriteLine("/input:[directory]\tfolder holding the task's bar.txt and trend.txt");
            Console.WriteLine("/taskid:[id]\t\tnumber of the task, not 0; its earlier rows are replaced");
            Console.WriteLine("/taskname:[name]\tname stored with each row");
            Console.WriteLine("/config:[file]\t\toptional configuration file");
        }
    }
}
