/*
 * Turns arguments of the form /key:value into a dictionary and exposes the expected keys through
 * properties that look them up on each read. Parsing happens once, in the constructor. A missing
 * required key is not caught there: it throws only when its property is read. Empty input or a
 * lone help request calls Prompt and throws an ArgumentException with an empty message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TordeNo.ReportingSyncer
{
    public partial class CommandLine
    {
        /// <summary>
        /// Keys are lowercased with every slash removed, so "/TaskID:7" is stored under "taskid".
        /// Values are kept exactly as given.
        /// </summary>
        protected Dictionary<string, string> _command;
        protected string _defaultConfig;

        public string InputDir 
        {
            get
            {
                if (_command.ContainsKey("input"))
                {
                    return _command["input"];
                }
                throw new Exception("The expected parameter /input:[directory] is missing!");
            }
        }

        public string ConfigFilePath 
        {
            get 
            {
                if (_command.Keys.Contains("config"))
                {
                    return _command["config"];
                }
                else
                {
                    return _defaultConfig;
                }
            }
        }

        public string TaskID 
        {
            get
            {
                if (_command.ContainsKey("taskid"))
                {
                    return _command["taskid"];
                }
                throw new Exception("The expected parameter /taskid:[id] is missing!");
            }
        }

        public string TaskName
        {
            get
            {
                if (_command.ContainsKey("taskname"))
                {
                    return _command["taskname"];
                }
                throw new Exception("The expected parameter /taskname:[name] is missing!");
            }
        }

        public CommandLine(string[] args)
        {
            ParseCommandLine(args);
        }

        public virtual string PrintInputParameters()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Input Parameter:");

            // Each entry is followed by a tab, e.g. "Input Parameter:/input:C:\data\t/taskid:7\t".
            foreach (KeyValuePair<string, string> kvp in _command)
            {
                sb.Append(string.Format("/{0}:{1}\t", kvp.Key, kvp.Value));
            }

            return sb.ToString();
        }

        private void ParseCommandLine(string[] args)
        {
            //Check if none of args is set: if yes, print all usage
            if (args.Length == 0 || (args.Length == 1 && (args[0].Contains("?") || args[0].ToLower().Contains("help"))))
            {
                Prompt();
                throw new ArgumentException("");
            }
            _command = new Dictionary<string, string>();
            try
            {
                foreach (string s in args)
                {
                    // Only the key is lowercased, so values keep their case; splitting on the first
                    // colon only keeps colons inside a value, e.g. "/input:C:\data" gives "input"
                    // and "C:\data".
                    string[] p = s.Split(new char[] { ':' }, 2);
                    // An argument without a colon leaves p with one element, so p[1] throws. A key
                    // given twice makes Add throw. Both are rethrown below as ArgumentException
                    // with the original message.
                    _command.Add(p[0].ToLower().Replace("/", string.Empty), p[1]);
                }
            }
            catch (Exception e)
            {
                throw new ArgumentException(e.Message);
            }

        }
    }
}
