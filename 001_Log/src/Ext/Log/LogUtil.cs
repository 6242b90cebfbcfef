using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace LanriBex
{
    /// <summary>
    /// 日志类（具体应用根据需求对此类进行扩充）
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Lower means more verbose: a message passes when Options LogLevel is at or below its
        /// level, so LogLevel 3 drops Trace and Debug.
        /// </summary>
        public const int TraceLevel = 1;
        public const int DebugLevel = 2;
        public const int InfoLevel = 3;
        public const int WarningLevel = 4;

        public static ILog ILog { get; set; }
        /// <summary>
        /// One builder is shared by every call. Each use is inside lock(sb), so concurrent callers
        /// do not interleave text.
        /// </summary>
        static StringBuilder sb;

        public static bool Verbose { get; set; } = true;

        static Log()
        {
            sb = new StringBuilder();

            string dataPath = null;

            // Editor builds write under the working directory; every other platform, Android
            // included, uses persistentDataPath.
            switch (UnityEngine.Application.platform)
            {
                case UnityEngine.RuntimePlatform.WindowsEditor:
                case UnityEngine.RuntimePlatform.OSXEditor:
                    dataPath = "./";
                    break;
                case UnityEngine.RuntimePlatform.Android:
                default:
                    dataPath = UnityEngine.Application.persistentDataPath;
                    break;
            }


            dataPath = Path.Combine(dataPath, "UnityLogs");

            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }

            // Default chain: each message goes to the hourly split files and the Unity console,
            // and Info, Warning and Error are also uploaded. Assign ILog to replace it.
            ILog = new UploadLogger(new MultiLogger(
                new SplitFilesLogger(dataPath),
                new UnityLogger()
            ));
        }

        private static bool CheckLogLevel(int level)
        {
            return Options.Instance.LogLevel <= level;
        }

        public static void Trace(string msg, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            if (!CheckLogLevel(TraceLevel))
            {
                return;
            }

            // Skipping one frame starts the trace at the caller instead of inside this method.
            var traceInfo = new StackTrace(1, true);
            // FormatVerbose also clears sb, so it must run before this method takes the lock. Its
            // result is already a separate string when the builder is reused.
            msg = Verbose ? FormatVerbose(msg, file, line, member) : msg;
            string message;

            lock (sb)
            {
                message = sb.Clear()
                    .Append("[T]")
                    .AppendLine(msg)
                    .Append(traceInfo)
                    .ToString();
            }

            ILog.Trace(message);
        }

        public static void Debug(string msg, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            if (!CheckLogLevel(DebugLevel))
            {
                return;
            }

            msg = Verbose ? FormatVerbose(msg, file, line, member) : msg;
            string message;

            lock (sb)
            {
                message = sb.Clear()
                    .Append("[D]")
                    .Append(msg)
                    .ToString();
            }

            ILog.Debug(message);
        }

        public static void Info(string msg, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            if (!CheckLogLevel(InfoLevel))
            {
                return;
            }

            msg = Verbose ? FormatVerbose(msg, file, line, member) : msg;
            string message;

            lock (sb)
            {
                message = sb.Clear()
                .Append("[I]")
                .Append(msg)
                .ToString();
            }
            ILog.Info(message, file, line, member);
        }

        public static void TraceInfo(string msg, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            if (!CheckLogLevel(InfoLevel))
            {
                return;
            }

            var traceInfo = new StackTrace(1, true);
            msg = Verbose ? FormatVerbose(msg, file, line, member) : msg;
            string message;

            lock (sb)
            {
                message = sb.Clear()
                    .Append("[I]")
                    .AppendLine(msg)
                    .Append(traceInfo)
                    .ToString();
            }

            ILog.Info(message, file, line, member);
        }

        public static void Warning(string msg, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            if (!CheckLogLevel(WarningLevel))
            {
                return;
            }

            var traceInfo = new StackTrace(1, true);
            msg = Verbose ? FormatVerbose(msg, file, line, member) : msg;
            string message;

            lock (sb)
            {
                message = sb.Clear()
                    .Append("[W]")
                    .AppendLine(msg)
                    .Append(traceInfo)
                    .ToString();
            }

            ILog.Warning(message, traceInfo.ToString(), file, line, member);
        }

        /// <summary>
        /// Error has no level check, so it is sent whatever LogLevel is.
        /// </summary>
        public static void Error(string msg, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            var traceInfo = new StackTrace(1, true);
            msg = Verbose ? FormatVerbose(msg, file, line, member) : msg;
            string message;

            lock (sb)
            {
                message = sb.Clear()
                    .Append("[E]")
                    .AppendLine(msg)
                    .Append(traceInfo)
                    .ToString();
            }

            // An empty exception type marks an error that came from a message rather than an
            // exception.
            ILog.Error(message, "", traceInfo.ToString(), file, line, member);
        }

        public static void Error(Exception e, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            // The exception's own stack trace is used. It is null if the exception was never
            // thrown, and Append(null) adds nothing.
            var msg = e.GetType().Name + ": " + e.Message;
            msg = Verbose ? FormatVerbose(msg, file, line, member) : msg;
            string message;

            lock (sb)
            {
                message = sb.Clear()
                    .Append("[E]")
                    .AppendLine(msg)
                    .Append(e.StackTrace)
                    .ToString();
            }

            ILog.Error(message, e.GetType().Name, e.StackTrace, file, line, member);
        }

        public static void Console(string message, [CallerFilePath] string file = null, [CallerLineNumber] int line = 0, [CallerMemberName] string member = null)
        {
            // With Console set to 1, the raw text goes to stdout before formatting. It is always
            // passed on at Debug level with a [C] prefix and no level check.
            if (Options.Instance.Console == 1)
            {
                System.Console.WriteLine(message);
            }

            message = Verbose ? FormatVerbose(message, file, line, member) : message;

            string realMessage;

            lock (sb)
            {
                realMessage = sb.Clear()
                    .Append("[C]")
                    .AppendLine(message)
                    .ToString();
            }

            ILog.Debug(realMessage);
        }

        private static string FormatVerbose(string msg, string file, int line, string member)
        {
            // Keeps the text after the last slash or backslash, so "C:\src\Game\Player.cs" gives
            // "Player.cs". A path with no separator is used whole.
            var match = Regex.Match(file, @".+[/\\](.+)");

            var fileName = match.Groups.Count > 1 ? match.Groups[1].Value : file;

            lock (sb)
            {
                // Produces a header line of time, file name, line and member, such as "[Player.cs]
                // [42] [Update]" after the time, then the message on the next line.
                return sb.Clear()
                    .Append("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + "] ")
                    .Append("[" + fileName + "] ")
                    .Append(string.Format("[{0}] ", line))
                    .AppendLine("[" + member + "]")
                    .Append(msg)
                    .ToString();
            }
        }
    }
}
