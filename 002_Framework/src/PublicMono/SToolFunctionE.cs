/*
 * Helpers for file bookkeeping: reading sizes, splitting folder paths, formatting download speed,
 * creating directories, and building SFileInfoE records that SVersionInfoE collects in a list.
 * CreateFileInfo hashes the whole file with MD5 and takes its size through GetFileSize.
 */
using System.Collections.Generic;
using System.IO;

namespace SFramework
{
    public class SToolFunctionE
    {
        public static int GetFileSize(string fileFullPath)
        {
            FileInfo file = new FileInfo(fileFullPath);
            // FileInfo.Length is a long, so the cast to int only holds sizes up to int.MaxValue.
            return (int)file.Length;
        }

        public static string GetAssetBundleFullPath(string abFullNameWithPath)
        {
            var abInfos = abFullNameWithPath.Split('/');
            var abFileName = abInfos[abInfos.Length - 1];
            // Keeps everything before the last segment, trailing slash included: "a/b/c.ab" gives
            // "a/b/", and a name with no slash gives "".
            var path = abFullNameWithPath.Substring(0, abFullNameWithPath.Length - abFileName.Length);
            return path;
        }

        /// <summary>
        /// 获取下载速度文字版的
        /// </summary>
        public static string GetDownloadSpeed(float alreadyDownloadBytes, float downloadTime)
        {
            float speed = alreadyDownloadBytes / 1024f / downloadTime;
            string unit = "KB/S";
            // Each step divides again only once the value reaches 1024: 2,097,152 bytes over 1
            // second is 2048 KB/S, then 2 MB/S.
            if (System.Math.Floor(speed / 1024f) > 0)
            {
                speed /= 1024f;
                unit = "MB/S";
            }
            if (System.Math.Floor(speed / 1024f) > 0)
            {
                speed /= 1024f;
                unit = "GB/S";
            }
            // Rounding happens after the unit is chosen, so 1.23456 MB/S is shown as "1.23 MB/S".
            speed = (float)System.Math.Round(speed, 2);
            string text = speed + " " + unit;
            return text;
        }
        /// <summary>
        /// 确保这个路径存在
        /// </summary>
        public static void MakeSurePathExisted(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        public static SFileInfoE CreateFileInfo(string fileName,string fileFullPathWithName)
        {
            var result = new SFileInfoE();
            result.fileName = fileName;
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                // BitConverter gives dash-separated uppercase hex pairs, so removing the dashes
                // leaves a 32-character hash string.
                result.hashInfo = System.BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(fileFullPathWithName))).Replace("-", "");
            }
            result.fileSize = GetFileSize(fileFullPathWithName);
            return result;
        }
    }


    public class SFileInfoE
    {
        /// <summary> 文件名 </summary>
        public string fileName { get; set; }
        /// <summary>本地比对信息</summary>
        public string hashInfo { get; set; }
        /// <summary> 文件大小 </summary>
        public int fileSize { get; set; }
    }

    public class SVersionInfoE
    {
        /// <summary> 版本 </summary>
        public int version { get; set; }
        /// <summary> 文件总数 </summary>
        public int fileCount { get; set; }
        /// <summary> 文件信息 </summary>
        public List<SFileInfoE> fileInfo { get; set; }
    }
}
