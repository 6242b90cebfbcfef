using UnityEngine;

namespace SFramework
{
    public class SResourceManagerE
    {
        public static string TestCall(string value)
        {
            Debug.Log("Hello lua~~~~~" + value);
            return "value from CS";
        }
        public static Object LoadResource(string resourcePath)
        {
            Object result = null;
            resourcePath = resourcePath.ToLower();
            string fileFullPath = "Assets/StreamingAssets/" + resourcePath;
#if UNITY_EDITOR
            result = UnityEditor.AssetDatabase.LoadAssetAtPath(fileFullPath, typeof(UnityEngine.Object));
#endif
            return result;
        }
    }
}
