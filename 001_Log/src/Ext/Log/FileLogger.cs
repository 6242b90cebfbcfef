using System.IO;
using System.Text;

namespace LanriBex
{
    /// <summary>  
    /// 写入日志文件   
    /// 此类需要注意线程安全  
    /// </summary>  
    public class FileLogger : ILog
    {
        private readonly StreamWriter stream;

        public FileLogger(string filepath)
        {
            if (filepath == null)
            {
                throw new System.Exception("Path can not be null");
            }

            // Shared read/write access lets other handles use the same file. Seeking to the end
            // makes each write append instead of overwriting existing text.
            var fs = File.Open(filepath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            fs.Seek(0, SeekOrigin.End);
            stream = new StreamWriter(fs, Encoding.UTF8);
            // Every WriteLine reaches the file before the call returns.
            stream.AutoFlush = true;
        }

        public void Trace(string message)
        {
            stream.WriteLine(message);
            stream.Flush();
        }

        public void Debug(string message)
        {
            stream.WriteLine(message);
            stream.Flush();
        }

        public void Info(string message)
        {
            stream.WriteLine(message);
            stream.Flush();
        }

        public void Warning(string message)
        {
            stream.WriteLine(message);
            stream.Flush();
        }

        public void Error(string message)
        {
            stream.WriteLine(message);
            stream.Flush();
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
