/*
 * Static, stateless helpers for a file's byte size, the folder part of a slash-separated path, a
 * human-readable transfer rate and on-demand directory creation.
 */
using System;
using System.IO;
using UnityEngine;

namespace SFramework
{
    public class SToolFunctionR
    {
        /// <summary>
        /// 获取文件大小(字节)
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static int GetFileSize(string path)
        {
            FileInfo fileInfo = new FileInfo(path);
            int fileSize = (int)fileInfo.Length;

            return fileSize;
        }

        /// <summary>
        /// 从文件完整路径获取父路径
        /// </summary>
        /// <param name="fullName"></param>
        /// <returns></returns>
        public static string GetAssetBundleFullPath(string fullName)
        {
            //1、获取文件名称
            string[] s1 = fullName.Split('/');
            // Only '/' counts as a separator, and the name is cut off the end, so "a/b/c.txt"
            // gives "a/b/" with its trailing slash, and a path with no '/' gives an empty string.
            string fileName = s1[s1.Length - 1];
            //2、获取文件路径
            string parentPath = fullName.Substring(0, fullName.Length - fileName.Length);

            return parentPath;
        }


        public static string GetDownloadSpeed(float fileSize, float renewTime)
        {

            float speed = fileSize / renewTime;
            string unit = "B/s";

            // Each step up needs at least 1024 of the current unit, and MB/s is the largest unit.
            // For example, 2048000 B/s becomes 2000 KB/s, then 1.953125 MB/s, which is rounded to
            // "1.95 MB/s".
            if (Math.Floor(speed / 1024) > 0)
            {
                speed /= 1024;
                unit = "KB/s";

                if (Math.Floor(speed / 1024) > 0)
                {
                    speed /= 1024;
                    unit = "MB/s";
                }
            }

            speed = (float)Math.Round(speed, 2);
            return speed + " " + unit;
        }

        /// <summary>
        /// 确保指定路径已经存在,如果没有则新建
        /// </summary>
        /// <param name="FilePath"></param>
        public static void MakeSurePathExisted(string FilePath)
        {
            if (Directory.Exists(FilePath))
            {
                return;
            }

            // CreateDirectory also creates any missing parent folders along the path.
            Directory.CreateDirectory(FilePath);
        }
    }
}
