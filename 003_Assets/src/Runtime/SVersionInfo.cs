using System.Collections.Generic;
using UnityEngine;

namespace SFramework
{
    /// <summary>
    /// fileCount is stored on its own and is not computed from fileInfo here.
    /// </summary>
    public class SVersionInfoR
    {
        /// <summary>
        /// 版本
        /// </summary>
        public int version { get; set; }

        /// <summary>
        /// 文件总数量
        /// </summary>
        public int fileCount { get; set; }

        /// <summary>
        /// 文件信息集合
        /// </summary>
        public List<SFileInfoR> fileInfo { get; set; }
    }
}
