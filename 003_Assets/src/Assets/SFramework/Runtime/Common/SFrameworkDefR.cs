namespace SFramework
{
    /// <summary>
    /// 框架定义常量[Runtime]
    /// </summary>
    public class SFrameworkDefR
    {
        /// <summary>
        /// 在编辑器模式下开启资源加载
        /// </summary>
        public const bool isLoadAssetsBundleOnEditor = false;
        /// <summary>
        /// 资源Resource目录
        /// </summary>
        public const string ResourceDir = "BundleResource";
        /// <summary>
        /// 资源包后缀
        /// </summary>
        public const string AssetsBundleExtName = ".s";
        /// <summary>
        /// 版本文件名
        /// </summary>
#if UNITY_EDITOR
        public const string VersionFileName = "version.editor";
#else
        public const string VersionFileName = "version.json";
#endif
    }
}
