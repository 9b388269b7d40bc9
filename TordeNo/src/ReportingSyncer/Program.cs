using TordeNo.ReportingSyncer;
using System;

namespace ReportingSyncer
{
    class Program
    {
        /// <summary>
        /// Any failure, including a missing or malformed argument, prints its message and returns
        /// exit code -1.
        /// </summary>
        static int Main(string[] args)
        {
            int result = -1;
            try
            {
                CommandLine cmd = new CommandLine(args);
                DataSyncer syncer = new DataSyncer(cmd);
                result = syncer.RunInCommandLineMode();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }
    }
}
