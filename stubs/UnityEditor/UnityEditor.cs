// Stand-in for Unity's editor assembly (UnityEditor): not Unity, only the members that
// this project calls. The build target is settable, as the editor's build-target switch.
using System.IO;

namespace UnityEditor
{
    public enum BuildTarget
    {
        StandaloneOSX,
        StandaloneWindows,
        iOS,
        Android,
        StandaloneWindows64,
        StandaloneLinux64
    }

    public static class EditorUserBuildSettings
    {
        public static BuildTarget activeBuildTarget { get; set; } = BuildTarget.StandaloneWindows64;
    }

    public static class AssetDatabase
    {
        /// <summary>The asset at a project-relative path ("Assets/…", beside Application.dataPath), or null when there is no such file.</summary>
        public static UnityEngine.Object LoadAssetAtPath(string assetPath, System.Type type)
        {
            string projectPath = Path.GetDirectoryName(UnityEngine.Application.dataPath.TrimEnd('/', '\\'));
            if (!File.Exists(Path.Combine(projectPath, assetPath)))
            {
                return null;
            }
            return new UnityEngine.Object { name = Path.GetFileNameWithoutExtension(assetPath) };
        }
    }
}
