namespace LanriBex
{
    /// <summary>
    /// Sinks receive formatted text; file, line and member also arrive separately.
    /// </summary>
    public interface ILog
    {
        void Trace(string message);
        void Debug(string message);
        void Info(string message, string file, int line, string member);
        void Warning(string message, string stackTrace, string file, int line, string member);
        void Error(string message, string exceptionType, string stackTrace, string file, int line, string member);
    }
}
