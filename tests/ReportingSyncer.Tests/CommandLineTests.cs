/*
 * Checks CommandLine's parsing through its constructor: no argument, "/?" or "help" prints the
 * usage and throws ArgumentException, a key with no value or a key given twice in any case is
 * refused, and keys match whatever their case while values keep theirs.
 */
using System;
using System.IO;
using TordeNo.ReportingSyncer;
using Xunit;

// Tests capture the console, which is shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReportingSyncer.Tests
{
    public class CommandLineTests
    {
        [Theory]
        [InlineData()]
        [InlineData("/?")]
        [InlineData("help")]
        public void UsageIsPrintedForNoArgumentOrHelp(params string[] args)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Throws<ArgumentException>(() => new CommandLine(args));
            }
            finally
            {
                // Restoring in finally puts the real console back even when Assert.Throws fails,
                // so later tests do not write into this StringWriter.
                Console.SetOut(console);
            }
            Assert.Contains("/input:[directory] /taskid:[id] /taskname:[name]", output.ToString());
        }

        [Theory]
        [InlineData("/input")]
        [InlineData("/input:a", "/INPUT:b")]
        public void MalformedOrRepeatedArgumentIsRefused(params string[] args)
        {
            Assert.Throws<ArgumentException>(() => new CommandLine(args));
        }

        [Fact]
        public void KeyMatchesWhateverItsCaseAndValueKeepsItsCase()
        {
            // Only the first colon separates key from value, so the colon inside "/Data/Task:One"
            // stays part of the input path.
            var cmd = new CommandLine(new[] { "/INPUT:/Data/Task:One", "/TaskName:My Task" });

            Assert.Equal("/Data/Task:One", cmd.InputDir);
            Assert.Equal("My Task", cmd.TaskName);
        }
    }
}
