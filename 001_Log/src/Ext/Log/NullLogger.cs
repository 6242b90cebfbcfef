namespace LanriBex
{
    /// <summary>
    /// Discards every message. Assign it to Log.ILog to silence logging without null checks at call
    /// sites.
    /// </summary>
    public class NullLogger : ILog
    {
        public void Debug(string message)
        {
        }

        public void Info(string message, string file, int line, string member)
        {
        }

        public void Trace(string message)
        {
        }

        public void Warning(string message, string stackTrace, string file, int line, string member)
        {
        }

        public void Error(string message, string exceptionType, string stackTrace, string file, int line, string member)
        {
        }
    }
}
