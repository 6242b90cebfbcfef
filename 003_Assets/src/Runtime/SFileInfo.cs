using UnityEngine;

namespace SFramework
{
    /// <summary>
    /// One file's entry in a version's file list: name without path, checksum and byte size.
    /// </summary>
    public class SFileInfoR
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        /// 不带文件路径
        public string fileName { get; set; }

        /// <summary>
        /// 文件校验码
        /// </summary>
        public string hashInfo { get; set; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public int fileSize { get; set; }
    }
}
