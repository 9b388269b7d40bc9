/*
 * Runs CommandLine and DataSyncer end to end against temporary folders of tab-separated bar.txt
 * and trend.txt files. Refusals such as task id 0 or not a number, a missing folder or an empty
 * one are checked through the -1 return and the printed message, while a missing parameter
 * surfaces as an exception naming it. The Database test writes through the real DbStoreContext and
 * reads back, checking that a rerun of one task id replaces only that task's rows and that a file
 * that fails to parse throws and leaves the earlier rows.
 */
using System;
using System.IO;
using System.Linq;
using TordeNo.ReportingDBManager;
using TordeNo.ReportingSyncer;
using Xunit;

namespace ReportingSyncer.Tests
{
    public class DataSyncerTests
    {
        // Joins CommandLine and DataSyncer as Program does, and returns what the run printed.
        private static int Run(out string printed, params string[] args)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                return new DataSyncer(new CommandLine(args)).RunInCommandLineMode();
            }
            finally
            {
                Console.SetOut(console);
                // Assigning printed in finally, after the return expression has run, captures
                // everything RunInCommandLineMode wrote, and still sets it when the run throws.
                printed = output.ToString();
            }
        }

        /// <summary>
        /// Each call makes a new folder named by a fresh GUID, so runs never see each other's
        /// files; a null bar or trend leaves that file out, and a given one gets a header line
        /// ahead of the rows passed in.
        /// </summary>
        private static string Folder(string bar, string trend)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Sync" + Guid.NewGuid().ToString("N"))).FullName;
            if (bar != null)
            {
                File.WriteAllText(Path.Combine(folder, "bar.txt"), "keyword\tB1 better\tequal\tB2 better\twinner\n" + bar);
            }
            if (trend != null)
            {
                File.WriteAllText(Path.Combine(folder, "trend.txt"), "id\ta\tb\ttime\tB1 better\tequal\tB2 better\tuncertain\tgrand total\n" + trend);
            }
            return folder;
        }

        [Theory]
        [InlineData("/taskid:1 /taskname:t", "/input:[directory]")]
        [InlineData("/input:. /taskname:t", "/taskid:[id]")]
        public void MissingParameterIsNamed(string given, string named)
        {
            // given is split on spaces into separate arguments; any exception type passes, as long
            // as its message names the missing parameter the way the usage text writes it.
            var e = Assert.ThrowsAny<Exception>(() => Run(out _, given.Split(' ')));
            Assert.Contains(named, e.Message);
        }

        [Fact]
        public void RefusalsReturnMinusOneBeforeTheDatabase()
        {
            var empty = Folder(null, null);
            var missing = Path.Combine(empty, "missing");

            // Task id 0 and a non-numeric id are both reported as invalid and return -1.
            Assert.Equal(-1, Run(out var printed, "/input:" + empty, "/taskid:0", "/taskname:t"));
            Assert.Contains("taskid is invalid", printed);
            Assert.Equal(-1, Run(out printed, "/input:" + empty, "/taskid:abc", "/taskname:t"));
            Assert.Contains("taskid is invalid", printed);
            // missing is never created, so this path names a folder that does not exist.
            Assert.Equal(-1, Run(out printed, "/input:" + missing, "/taskid:1", "/taskname:t"));
            Assert.Contains("input directory is not exist", printed);
            // The folder exists but holds neither file, so the run is refused on its contents.
            Assert.Equal(-1, Run(out printed, "/input:" + empty, "/taskid:1", "/taskname:t"));
            Assert.Contains("there is not files under input directory", printed);
        }

        [Fact]
        [Trait("Category", "Database")]
        public void SyncStoresBothFilesAndReplacesOnlyThatTasksRows()
        {
            // Task 9102 is stored first so the later reruns of 9101 can be checked not to touch
            // another task's rows.
            var other = Folder("other\t9\t9\t9\tB1\n", null);
            Assert.Equal(0, Run(out _, "/input:" + other, "/taskid:9102", "/taskname:Other"));

            // A bar row is keyword, B1 better, equal, B2 better, winner, so "speed 3 4 5 B2" gives
            // B1Better 3, Equal 4, B2Better 5 and Winner B2; a trend row is id, a, b, time, then
            // four counts and grand total, so the first one gives 1, 2, 3, 4 and 10.
            var first = Folder("speed\t3\t4\t5\tB2\nsize\t7\t1\t0\tB1\n",
                "1\tx\tx\t2026-01-02\t1\t2\t3\t4\t10\n2\tx\tx\t2026-01-03\t5\t6\t7\t8\t26\n");
            Assert.Equal(0, Run(out _, "/input:" + first, "/taskid:9101", "/taskname:My Task"));
            using (var ctx = new DbStoreContext())
            {
                var bars = ctx.Bars.Where(b => b.TaskID == 9101).OrderBy(b => b.ID).ToList();
                // Only the two data rows are stored, so the header line that Folder writes never
                // becomes a bar.
                Assert.Equal(new[] { "speed", "size" }, bars.Select(b => b.KeyWord));
                Assert.Equal(new[] { 3, 4, 5, 7, 1, 0 }, bars.SelectMany(b => new[] { b.B1Better, b.Equal, b.B2Better }));
                Assert.Equal(new[] { "B2", "B1" }, bars.Select(b => b.Winner));
                // Every stored row is active, tagged with its file kind and carries the task name
                // given on the command line.
                Assert.All(bars, b => Assert.True(b.IsActive && b.type == "bar" && b.TaskName == "My Task"));

                var trends = ctx.Trends.Where(t => t.TaskID == 9101).OrderBy(t => t.Time).ToList();
                Assert.Equal(new[] { new DateTime(2026, 1, 2), new DateTime(2026, 1, 3) }, trends.Select(t => t.Time));
                Assert.Equal(new[] { 1, 2, 3, 4, 10, 5, 6, 7, 8, 26 },
                    trends.SelectMany(t => new[] { t.B1Better, t.Equal, t.B2Better, t.UnCertain, t.GrandTotal }));
                Assert.All(trends, t => Assert.True(t.IsActive && t.type == "trend" && t.TaskName == "My Task"));
            }

            // Blank lines around the rows are skipped.
            var second = Folder("\nagain\t1\t1\t1\tdraw\n\n", "1\tx\tx\t2026-02-01\t1\t1\t1\t1\t4\n\n");
            // The rerun for 9101 leaves only its new rows: the speed and size bars and both
            // earlier trends are gone, while task 9102's row stays.
            Assert.Equal(0, Run(out _, "/input:" + second, "/taskid:9101", "/taskname:My Task"));
            using (var ctx = new DbStoreContext())
            {
                Assert.Equal(new[] { "again" }, ctx.Bars.Where(b => b.TaskID == 9101).Select(b => b.KeyWord).ToArray());
                Assert.Equal(new[] { new DateTime(2026, 2, 1) }, ctx.Trends.Where(t => t.TaskID == 9101).Select(t => t.Time).ToArray());
                Assert.Equal(new[] { "other" }, ctx.Bars.Where(b => b.TaskID == 9102).Select(b => b.KeyWord).ToArray());
            }

            var malformed = Folder("broken\tmany\t1\t1\tB1\n", null);
            // "many" is not a number, so parsing throws FormatException out of the run instead of
            // returning -1.
            Assert.Throws<FormatException>(() => Run(out _, "/input:" + malformed, "/taskid:9101", "/taskname:My Task"));
            using (var ctx = new DbStoreContext())
            {
                // The rows from the previous run of 9101 are still there, so the file that failed
                // to parse replaced nothing.
                Assert.Equal(new[] { "again" }, ctx.Bars.Where(b => b.TaskID == 9101).Select(b => b.KeyWord).ToArray());
            }
        }
    }
}
