using System;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;

namespace LanriBex
{
    /// <summary>
    /// Every call reaches the wrapped logger first. Info, Warning and Error are then also posted as
    /// JSON; Trace and Debug are never uploaded.
    /// </summary>
    public class UploadLogger : ILog
    {
        private UploadInfo uploadInfo = new UploadInfo();

        private ILog baseLogger;

        public Action OnUpload;

        public Action<Exception> OnUploadFailed;

        public UploadLogger(ILog baseLogger)
        {
            this.baseLogger = baseLogger;
            // These Unity calls can throw when made off the main thread. The failure is logged
            // with the thread id, the fields stay null, and construction still completes.
            try
            {
                // Platform and device id are joined with no separator.
                uploadInfo.loggerName = string.Format("{0}{1}", Application.platform,
                    SystemInfo.deviceUniqueIdentifier);
                uploadInfo.projectCode = Application.identifier;
                uploadInfo.projectVersion = Application.unityVersion + " " + Application.version;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(string.Format("Current Thread{0} {1}", Thread.CurrentThread.ManagedThreadId, e.ToString()));
            }
        }

        public void Trace(string message)
        {
            baseLogger.Trace(message);
        }

        public void Debug(string message)
        {
            baseLogger.Debug(message);
        }

        public void Info(string message, string file, int line, string member)
        {
            baseLogger.Info(message, file, line, member);
            // The local write comes first, so a failed upload never loses the local record.
            Upload("Info", message, "", "", file, member, line);
        }

        public void Warning(string message, string stackTrace, string file, int line, string member)
        {
            baseLogger.Warning(message, stackTrace, file, line, member);
            Upload("Warning", message, stackTrace, "", file, member, line);
        }

        public void Error(string message, string exceptionType, string stackTrace, string file = null, int line = 0,
            string member = null)
        {
            baseLogger.Error(message, exceptionType, stackTrace, file, line, member);
            Upload("Error", message, stackTrace, exceptionType, file, member, line);
        }

        private void Upload(string level, string message, string stackTrace, string exceptionType, string file, string member, int line)
        {
            try
            {
                var webRequest = WebRequest.Create(Options.Instance.UploadErrorUrl);
                webRequest.Timeout = 5000;
                webRequest.Method = "Post";
                webRequest.ContentType = "application/json";

                string json;
                // The shared UploadInfo is filled and serialized under its lock, so concurrent
                // calls cannot mix fields. Only the finished json string leaves the lock.
                lock (uploadInfo)
                {
                uploadInfo.className = file;
                uploadInfo.department = Options.Instance.DepartmentCode;
                uploadInfo.exceptionType = exceptionType;
                uploadInfo.level = level;
                uploadInfo.line = line;
                uploadInfo.logTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                uploadInfo.message = message;
                uploadInfo.methodName = member;
                uploadInfo.stackTrace = stackTrace;
                // "z" gives the UTC offset in hours without a leading zero, so UTC+8 becomes
                // "GMT+8". The trailing space in the format is trimmed.
                uploadInfo.timeZone = ("GMT" + DateTime.Now.ToString("z ")).Trim();

                json = JsonUtility.ToJson(uploadInfo);
                }

                // The request runs asynchronously, so the logging caller never waits on the
                // network. Failures while creating it, writing the body or reading the reply all
                // go to UploadFailed, and none reach the caller.
                webRequest.BeginGetRequestStream(handle =>
                    {
                        try
                        {
                        using (var stream = webRequest.EndGetRequestStream(handle))
                        {
                            using (var writer = new StreamWriter(stream))
                            {
                                writer.WriteLine(json);
                            }
                        }

                        webRequest.BeginGetResponse(hdlResponse =>
                        {
                            try
                            {
                            using (var reader = new StreamReader(webRequest.EndGetResponse(hdlResponse).GetResponseStream()))
                            {
                                var jsonResponse = reader.ReadToEnd();
                                var response = JsonUtility.FromJson<Response>(jsonResponse);
                                // Runs on the request's callback thread, so handlers must not
                                // assume the Unity main thread.
                                OnUpload?.Invoke();
                            }
                            }
                            catch (Exception e)
                            {
                                UploadFailed(e);
                            }
                        }, webRequest);
                        }
                        catch (Exception e)
                        {
                            UploadFailed(e);
                        }
                    },
                    webRequest);
            }
            catch (Exception e)
            {
                UploadFailed(e);
            }
        }

        /// <summary>
        /// Reports through UnityEngine.Debug directly rather than through this logger, so a failed
        /// upload cannot start another upload.
        /// </summary>
        private void UploadFailed(Exception e)
        {
            UnityEngine.Debug.LogError("Upload Error Failed\n" + e.Message);
            OnUploadFailed?.Invoke(e);
        }

        [Serializable]
        class UploadInfo
        {
            public string className;
            public string department;
            public string exceptionType;
            public string level;
            public int line;
            public string logTime;
            public string loggerName;
            public string message;
            public string methodName;
            public string projectCode;
            public string projectVersion;
            public string stackTrace;
            public string timeZone;
        }

        [Serializable]
        class Response
        {
            public int code;
            public string message;
            public string localTime;
        }
    }
}
