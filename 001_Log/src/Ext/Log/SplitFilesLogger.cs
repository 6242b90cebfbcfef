using System;
using System.IO;

namespace LanriBex
{
    /// <summary>  
    /// 写入日志文件   
    /// 此类需要注意线程安全  
    /// </summary>  
    public class SplitFilesLogger : ILog
    {
        private readonly StreamWriter swDebug;
        private readonly StreamWriter swInfo;
        private readonly StreamWriter swWarning;
        private readonly StreamWriter swError;

        /// <summary>
        /// File names come from the hour at construction: a yyyyMMddHH prefix plus a level suffix
        /// such as _Debug.log. They stay fixed for this instance, so a later hour keeps writing to
        /// the same four files.
        /// </summary>
        public SplitFilesLogger(string path)
        {
            if (path == null)
            {
                throw new Exception("Path can not be null");
            }

            // Shared access plus seeking to the end means a second start within the same hour
            // appends to the existing file.
            var fsDebug = File.Open(Path.Combine(path, DateTime.Now.ToString("yyyyMMddHH") + "_Debug.log"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            fsDebug.Seek(0, SeekOrigin.End);
            // No encoding is given, so StreamWriter uses UTF-8 without a byte order mark.
            swDebug = new StreamWriter(fsDebug);


            var fsInfo = File.Open(Path.Combine(path, DateTime.Now.ToString("yyyyMMddHH") + "_Info.log"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            fsInfo.Seek(0, SeekOrigin.End);
            swInfo = new StreamWriter(fsInfo);


            var fsWarning = File.Open(Path.Combine(path, DateTime.Now.ToString("yyyyMMddHH") + "_Warning.log"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            fsWarning.Seek(0, SeekOrigin.End);
            swWarning = new StreamWriter(fsWarning);


            var fsError = File.Open(Path.Combine(path, DateTime.Now.ToString("yyyyMMddHH") + "_Error.log"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            fsError.Seek(0, SeekOrigin.End);
            swError = new StreamWriter(fsError);
        }

        /// <summary>
        /// Trace and Debug share the Debug file.
        /// </summary>
        public void Trace(string message)
        {
            swDebug.WriteLine(message);
            // Flushing every line keeps the file current if the process stops, at the cost of one
            // write per message.
            swDebug.Flush();
        }

        public void Debug(string message)
        {
            swDebug.WriteLine(message);
            swDebug.Flush();
        }

        public void Info(string message)
        {
            swInfo.WriteLine(message);
            swInfo.Flush();
        }

        public void Warning(string message)
        {
            swWarning.WriteLine(message);
            swWarning.Flush();
        }

        public void Error(string message)
        {
            swError.WriteLine(message);
            swError.Flush();
        }

        /// <summary>
        /// The location arguments are dropped; only the message text is written.
        /// </summary>
        public void Info(string message, string file, int line, string member)
        {
            Info(message);
        }

        public void Warning(string message, string stackTrace, string file, int line, string member)
        {
            Warning(message);
        }

        public void Error(string message, string exceptionType, string stackTrace, string file, int line, string member)
        {
            Error(message);
        }
    }
}
