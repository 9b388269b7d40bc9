/*
 * Loads tab-separated result files from an input directory into the reporting store, replacing any
 * rows already stored under the given task id. RunInCommandLineMode checks the command-line
 * values, lists the directory and passes each file whose path contains "trend.txt" or "bar.txt" to
 * InsertAnalysisData with the matching type. InsertAnalysisData reads the file through
 * GetTableFromCSV, removes the task's existing rows, maps each data row onto a new entity and
 * saves. Failed checks print a message and return -1. Parsing and conversion exceptions are not
 * caught here.
 */
using TordeNo.ReportingDBManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace TordeNo.ReportingSyncer
{
    public class DataSyncer
    {
        private CommandLine _cmd;
        public DataSyncer(CommandLine cmd)
        {
            _cmd = cmd;
        }

        internal int RunInCommandLineMode()
        {
            int taskID = 0;
            // InputDir and TaskName are read before the task id is checked, so a missing /input or
            // /taskname throws before any message below is printed.
            string inputFolder = _cmd.InputDir;
            string taskName = _cmd.TaskName;
            string type = string.Empty;
           

            // A value that fails to parse leaves taskID at 0, so "abc" and "0" are both rejected
            // below. Negative ids pass.
            int.TryParse(_cmd.TaskID, out taskID);

            if (taskID.Equals(0))
            {
                Console.WriteLine("taskid is invalid");
                return -1;
            }

            if (!Directory.Exists(inputFolder))
            {
                Console.WriteLine("input directory is not exist");
                return -1;
            }
            string[] files = Directory.GetFiles(inputFolder);
            if (!files.Any())
            {
                Console.WriteLine("there is not files under input directory");
                return -1;
            }

            foreach (var src in files)
            {
                // This is a substring match on the full path, so "daily_trend.txt" counts as
                // trend. Trend is tested first, and files matching neither are skipped. The method
                // still returns 0 when no file matched.
                if (src.Contains("trend.txt"))
                {
                    type = "trend";
                    InsertAnalysisData(src, taskID, taskName, type);
                }
                else if (src.Contains("bar.txt"))
                {
                    type = "bar";
                    InsertAnalysisData(src, taskID, taskName, type);
                }
            }

            return 0;
        }

        public void InsertAnalysisData(string filePath, int taskId, string taskName, string type)
        {
            // A missing file, or a type other than "bar" or "trend" (compared without case), makes
            // the call do nothing.
            if (File.Exists(filePath))
            {
                if (type.Equals("bar", StringComparison.OrdinalIgnoreCase))
                {
                    var rows = GetTableFromCSV(filePath).AsEnumerable();
                    using (DbStoreContext ctx = new DbStoreContext())
                    {
                        // Every stored Bar with this task id is removed before the new rows are
                        // added, so rerunning with the same id replaces the task's bar data
                        // instead of duplicating it.
                        if (ctx.Bars.Any(n => n.TaskID.Equals(taskId)))
                        {
                            foreach (var r in ctx.Bars.Where(n => n.TaskID.Equals(taskId)))
                            {
                                ctx.Bars.Remove(r);
                            }
                        }
                        foreach (DataRow r in rows)
                        {
                            Bar b = new Bar();
                            // Fields are read by position, not by header name. Counts go through
                            // Convert.ToInt32, which throws on non-numeric text and gives 0 for a
                            // missing field. For "speed\t12\t3\t7\tB1" this sets KeyWord "speed",
                            // B1Better 12, Equal 3, B2Better 7 and Winner "B1".
                            b.KeyWord = r.Field<string>(0);
                            b.B1Better = Convert.ToInt32(r.Field<string>(1));
                            b.Equal = Convert.ToInt32(r.Field<string>(2));
                            b.B2Better = Convert.ToInt32(r.Field<string>(3));
                            b.Winner = r.Field<string>(4);
                            b.IsActive = true;
                            b.type = type;
                            b.TaskID = taskId;
                            b.TaskName = taskName;

                            ctx.Bars.Add(b);
                        }
                        ctx.SaveChanges();
                    }
                }
                else if(type.Equals("trend", StringComparison.OrdinalIgnoreCase))
                {
                    var rows = GetTableFromCSV(filePath).AsEnumerable();
                    using (DbStoreContext ctx = new DbStoreContext())
                    {
                        if (ctx.Trends.Any(n => n.TaskID.Equals(taskId)))
                        {
                            foreach (var r in ctx.Trends.Where(n => n.TaskID.Equals(taskId)))
                            {
                                ctx.Trends.Remove(r);
                            }
                        }
                        foreach (DataRow r in rows)
                        {
                            Trend t = new Trend();
                            // Columns 1 and 2 of a trend line are never read. The row's own id
                            // comes from column 0 and Time from column 3.
                            t.id = Convert.ToInt32(r.Field<string>(0));
                            t.TaskID = taskId;
                            t.Time = Convert.ToDateTime(r.Field<string>(3));
                            t.B1Better = Convert.ToInt32(r.Field<string>(4));
                            t.Equal = Convert.ToInt32(r.Field<string>(5));
                            t.B2Better = Convert.ToInt32(r.Field<string>(6));
                            t.UnCertain = Convert.ToInt32(r.Field<string>(7));
                            t.GrandTotal = Convert.ToInt32(r.Field<string>(8));
                            t.TaskName = taskName;
                            t.IsActive = true;
                            t.type = type;

                            ctx.Trends.Add(t);
                        }
                        ctx.SaveChanges();
                    }
                }
            }
        }
        private DataTable GetTableFromCSV(string csvFilePath)
        {
            using (StreamReader sr = new StreamReader(csvFilePath))
            {
                string firstLine = sr.ReadLine();
                if (!string.IsNullOrEmpty(firstLine))
                {
                    // Despite the method's name, fields are split on tabs. Header fields become
                    // string-typed column names, which is why callers read values with
                    // Field<string>. A repeated header name makes Columns.Add throw.
                    string[] ss = firstLine.Split(new char[] { '\t' });
                    DataTable dt = new DataTable();
                    foreach (string s in ss)
                    {
                        dt.Columns.Add(s);
                    }
                    string line = string.Empty;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // A line with more fields than the header throws; fewer leaves the
                        // remaining columns null. Blank lines are skipped.
                        if (string.IsNullOrWhiteSpace(line))
                        {
                            continue;
                        }
                        string[] cs = line.Split(new char[] { '\t' });
                        dt.Rows.Add(cs);
                    }
                    return dt;
                }
                else
                {
                    throw new Exception(string.Format("File Content in {0} is empty", csvFilePath));
                }
            }

        }
    }
}
