using UnityEngine;

namespace LanriBex
{
    /// <summary>
    /// Trace, Debug and Info go to Debug.Log; Warning and Error go to LogWarning and LogError.
    /// </summary>
    public class UnityLogger : ILog
    {
        public void Trace(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public void Debug(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public void Info(string msg)
        {
            UnityEngine.Debug.Log(msg);
        }

        public void Warning(string msg)
        {
            UnityEngine.Debug.LogWarning(msg);
        }

        public void Error(string msg)
        {
            UnityEngine.Debug.LogError(msg);
        }

        /// <summary>
        /// Location and stack arguments are ignored, since messages built by Log already contain
        /// them.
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
