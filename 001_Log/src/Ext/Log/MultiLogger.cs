using System.Collections.Generic;

namespace LanriBex
{
    /// <summary>
    /// Forwards each call to every logger in list order. An exception from one logger stops the
    /// loggers after it from receiving that message.
    /// </summary>
    public class MultiLogger : ILog
    {
        List<ILog> loggers;

        public MultiLogger()
        {
            loggers = new List<ILog>();
        }

        public MultiLogger(params ILog[] loggers)
        {
            // The params array is copied into a new list.
            this.loggers = new List<ILog>(loggers);
        }

        public MultiLogger(List<ILog> loggers)
        {
            // Keeps the caller's list as is, so later changes to that list are seen here.
            this.loggers = loggers;
        }

        public MultiLogger Append(ILog logger)
        {
            loggers.Add(logger);
            // Returning this lets Append calls chain.
            return this;
        }

        public void Trace(string message)
        {
            loggers.ForEach(log => log.Trace(message));
        }

        public void Debug(string message)
        {
            loggers.ForEach(log => log.Debug(message));
        }

        public void Info(string message, string file, int line, string member)
        {
            loggers.ForEach(log => log.Info(message, file, line, member));
        }

        public void Warning(string message, string stackTrace, string file, int line, string member)
        {
            loggers.ForEach(log => log.Warning(message, stackTrace, file, line, member));
        }

        public void Error(string message, string exceptionType, string stackTrace, string file, int line, string member)
        {
            loggers.ForEach(log => log.Error(message, exceptionType, stackTrace, file, line, member));
        }
    }
}
