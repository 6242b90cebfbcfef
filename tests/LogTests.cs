using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LanriBex;
using LogServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The log collection server's stand-in on a free loopback port; Options points the uploads at it.</summary>
    public static class Server
    {
        public static readonly LogCollectionServer Instance;
        public static readonly string Url;

        static Server()
        {
            Url = "http://127.0.0.1:" + FreePort() + "/aiip-debug/api/logcollection/log/upload";
            Instance = new LogCollectionServer(Url);
            Instance.Start();
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick a free port. The listener is stopped so the server can bind
            // it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs Log's static constructor again, as a new start of the program would.</summary>
        public static void RestartLog()
        {
            // Set before the rerun because the upload tests expect records to reach this server.
            Options.Instance.UploadErrorUrl = Url;
            // Log is static, so each test reruns its initializer to drop the ILog and state left
            // by earlier tests. This relies on test parallelization being disabled.
            typeof(Log).TypeInitializer.Invoke(null, null);
        }

        public static string ReadLogs(string folder, string level)
        {
            return string.Concat(Directory.GetFiles(folder, "*_" + level + ".log").Select(f =>
            {
                // FileShare.ReadWrite lets the file be read while the logger still holds it open
                // for writing; a plain read would fail with a sharing violation.
                using (var reader = new StreamReader(File.Open(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    return reader.ReadToEnd();
                }
            }));
        }
    }

    public class LogTests
    {
        public LogTests()
        {
            Server.RestartLog();
        }

        [Fact]
        public void EachLevelGoesToItsFileAndTheUnityConsole()
        {
            // The real streams are restored in finally, so later tests and the runner keep them.
            TextWriter stdout = Console.Out;
            TextWriter stderr = Console.Error;
            var console = new StringWriter();
            var errors = new StringWriter();
            Console.SetOut(console);
            Console.SetError(errors);
            try
            {
                // The log folders keep their files between runs, so a fresh id per run keeps older
                // lines from satisfying these asserts.
                string id = Guid.NewGuid().ToString("N");
                Log.Trace("trace " + id);
                Log.Debug("debug " + id);
                Log.Info("info " + id);
                Log.TraceInfo("traceinfo " + id);
                Log.Warning("warning " + id);
                Log.Error("error " + id);
                Log.Error(new InvalidOperationException("exception " + id));

                string debug = Server.ReadLogs("UnityLogs", "Debug");
                Assert.Contains("[T][", debug);
                Assert.Contains("trace " + id, debug);
                Assert.Contains("[D][", debug);
                Assert.Contains("[LogTests.cs] [", Server.ReadLogs("UnityLogs", "Info"));
                Assert.Contains("[EachLevelGoesToItsFileAndTheUnityConsole]\ninfo " + id, Server.ReadLogs("UnityLogs", "Info"));
                Assert.Contains("traceinfo " + id, Server.ReadLogs("UnityLogs", "Info"));
                Assert.Contains("warning " + id, Server.ReadLogs("UnityLogs", "Warning"));
                string error = Server.ReadLogs("UnityLogs", "Error");
                Assert.Contains("error " + id, error);
                Assert.Contains("InvalidOperationException: exception " + id, error);
                // Debug goes to the Debug file only. Debug is echoed to stdout, while warnings and
                // exceptions go to stderr.
                Assert.DoesNotContain("debug " + id, Server.ReadLogs("UnityLogs", "Info"));
                Assert.Contains("debug " + id, console.ToString());
                Assert.Contains("warning " + id, errors.ToString());
                Assert.Contains("exception " + id, errors.ToString());
            }
            finally
            {
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void LevelFilterVerboseAndConsoleRules()
        {
            string path = Path.GetTempFileName();
            Log.ILog = new FileLogger(path);
            TextWriter stdout = Console.Out;
            var console = new StringWriter();
            Console.SetOut(console);
            try
            {
                // One above WarningLevel drops trace, info and warning, but errors are still
                // written.
                Options.Instance.LogLevel = Log.WarningLevel + 1;
                Log.Trace("dropped trace");
                Log.Info("dropped info");
                Log.Warning("dropped warning");
                Log.Error("kept error");

                Options.Instance.LogLevel = Log.DebugLevel;
                Log.Trace("dropped trace");
                // Without Verbose the line is only "[D]" and the message, with no header. The
                // assert checks that by surrounding it with newlines.
                Log.Verbose = false;
                Log.Debug("bare");

                // With Console at 0 the message still goes to the file as "[C]" but not to stdout.
                Options.Instance.Console = 0;
                Log.Console("silent");
                Options.Instance.Console = 1;
                Log.Console("printed");

                string text = File.ReadAllText(path);
                Assert.DoesNotContain("dropped", text);
                Assert.Contains("kept error", text);
                Assert.Contains(Environment.NewLine + "[D]bare" + Environment.NewLine, text);
                Assert.Contains("[C]silent", text);
                Assert.DoesNotContain("silent", console.ToString());
                Assert.Equal("printed" + Environment.NewLine, console.ToString());
            }
            finally
            {
                // Puts back the values the other tests assume.
                Options.Instance.LogLevel = 1;
                Log.Verbose = true;
                Console.SetOut(stdout);
            }
        }

        [Fact]
        public void AndroidAndOtherPlayersLogUnderPersistentDataPath()
        {
            try
            {
                foreach (var platform in new[] { UnityEngine.RuntimePlatform.Android, UnityEngine.RuntimePlatform.IPhonePlayer })
                {
                    // A new folder for each platform, so a file left by the previous platform
                    // cannot match.
                    string persistent = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                    UnityEngine.Application.platform = platform;
                    UnityEngine.Application.persistentDataPath = persistent;
                    Server.RestartLog();
                    Log.Warning("on " + platform);
                    Assert.Contains("on " + platform, Server.ReadLogs(Path.Combine(persistent, "UnityLogs"), "Warning"));
                }
            }
            finally
            {
                // Later tests read the relative "UnityLogs" folder, so the editor platform is put
                // back.
                UnityEngine.Application.platform = UnityEngine.RuntimePlatform.WindowsEditor;
            }
        }

        [Fact]
        public void InfoWarningAndErrorAreUploadedAsRecords()
        {
            string id = Guid.NewGuid().ToString("N");
            // Three uploads are expected: info, warning and error. Debug is never uploaded.
            var uploaded = new CountdownEvent(3);
            ((UploadLogger)Log.ILog).OnUpload = () => uploaded.Signal();
            Log.Debug("not uploaded " + id);
            Log.Info("info " + id);
            Log.Warning("warning " + id);
            Log.Error(new ArgumentException("error " + id));

            Assert.True(uploaded.Wait(10000));
            var records = Server.Instance.Records.Where(r => r["message"].ToString().Contains(id)).ToList();
            // Sorted because the uploads may finish in any order.
            Assert.Equal(new[] { "Error", "Info", "Warning" }, records.Select(r => r["level"].ToString()).OrderBy(l => l));
            var error = records.Single(r => r["level"].ToString() == "Error");
            Assert.Equal("ArgumentException", error["exceptionType"].ToString());
            Assert.Equal("InfoWarningAndErrorAreUploadedAsRecords", error["methodName"].ToString());
            Assert.EndsWith("LogTests.cs", error["className"].ToString());
            Assert.Equal("102", error["department"].ToString());
            Assert.Equal(UnityEngine.Application.identifier, error["projectCode"].ToString());
        }

        [Fact]
        public void UnreachableServerReachesOnUploadFailed()
        {
            // A fresh free port with nothing listening, so the request fails with a WebException.
            Options.Instance.UploadErrorUrl = "http://127.0.0.1:" + Server.FreePort() + "/upload";
            var failed = new ManualResetEvent(false);
            Exception error = null;
            ((UploadLogger)Log.ILog).OnUploadFailed = e =>
            {
                error = e;
                failed.Set();
            };
            Log.Error("server down");

            Assert.True(failed.WaitOne(10000));
            Assert.IsType<WebException>(error);

            failed.Reset();
            // An empty URL fails while the address is parsed, so the failure is expected before
            // Log.Error returns and WaitOne(0) needs no wait.
            Options.Instance.UploadErrorUrl = "";
            Log.Error("no server set");
            Assert.True(failed.WaitOne(0));
            Assert.IsType<UriFormatException>(error);
        }

        [Fact]
        public void FileMultiAndNullLoggersAsLogILog()
        {
            string first = Path.GetTempFileName();
            string second = Path.GetTempFileName();
            // Each file logger should get every line, and NullLogger discards its share.
            Log.ILog = new MultiLogger(new FileLogger(first), new NullLogger()).Append(new FileLogger(second));

            Log.Trace("t");
            Log.Debug("d");
            Log.Info("i");
            Log.Warning("w");
            Log.Error("e");

            foreach (string path in new[] { first, second })
            {
                string[] lines = File.ReadAllLines(path);
                // Only lines of the form "[X]…" are kept, skipping headers. Both files must show
                // all five tags in call order.
                Assert.Equal(new[] { "[T]", "[D]", "[I]", "[W]", "[E]" }, lines.Where(l => l.StartsWith("[") && l.Length > 3 && l[2] == ']').Select(l => l.Substring(0, 3)));
            }
        }
    }
}
