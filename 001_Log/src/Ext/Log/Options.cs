namespace LanriBex
{
    public class Options
    {
        public static Options Instance = new Options();

        /// <summary>
        /// Compared with the level constants in Log; 1 lets every level through.
        /// </summary>
        public int LogLevel = 1;

        /// <summary>
        /// 1 also echoes Log.Console text to stdout.
        /// </summary>
        public int Console = 1;

        public string DepartmentCode = "102";

        public string UploadErrorUrl = "https://logs.example/aiip-debug/api/logcollection/log/upload";
    }
}
