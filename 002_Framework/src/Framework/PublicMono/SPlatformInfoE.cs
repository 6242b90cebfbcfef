using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace SFramework
{
    public class SPlatformInfoE
    {
        private static string s_UnityEditor_EditorUserBuildSettings_activeBuildTarget;
        public static string UnityEditor_EditorUserBuildSettings_activeBuildTarget
        {
            get
            {
                if (Application.isPlaying && !string.IsNullOrEmpty(s_UnityEditor_EditorUserBuildSettings_activeBuildTarget))
                {
                    return s_UnityEditor_EditorUserBuildSettings_activeBuildTarget;
                }
                var assemblys = System.AppDomain.CurrentDomain.GetAssemblies();
                foreach (var item in assemblys)
                {
                    if (item.GetName().Name == "UnityEditor")
                    {
                        var usbSetting = item.GetType("UnityEditor.EditorUserBuildSettings");
                        var property = usbSetting.GetProperty("activeBuildTarget");
                        var result = property.GetGetMethod().Invoke(null, new object[0]).ToString();
                        s_UnityEditor_EditorUserBuildSettings_activeBuildTarget = result;
                        return result;
                    }
                }

                return null;
            }

        }

        public static string BuildPlatformName
        {
            get
            {
                var result = "pc";
                if (Application.isEditor)
                {
                    var activeBuildTarget = UnityEditor_EditorUserBuildSettings_activeBuildTarget;
                    switch (activeBuildTarget)
                    {
                        case "StandaloneWindows":
                        case "StandaloneOsX":
                        case "StandaloneLinux":
                        case "StandaloneWindows64":
                        case "StandaloneLinux64":
                        case "StandaloneLinuxUniversal":
                            result = "pc";
                            break;
                        case "iPhone":
                        case "iOS":
                            result = "iOS";
                            break;
                        case "Android":
                            result = "Android";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (Application.platform)
                    {
                        case RuntimePlatform.WindowsPlayer:
                        case RuntimePlatform.OSXPlayer:
                            result = "pc";
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            result = "iOS";
                            break;
                        case RuntimePlatform.Android:
                            result = "Android";
                            break;

                        default:
                            break;
                    }
                }
                return result;
            }
        }
        /// <summary> 获取平台名称</summary>
        public static string GetBuildPlatformName()
        {
            var result = "pc";
            if (Application.isEditor)
            {
                var activeBuildTarget = UnityEditor_EditorUserBuildSettings_activeBuildTarget;
                switch (activeBuildTarget)
                {
                    case "StandaloneWindows":
                    case "StandaloneOsX":
                    case "StandaloneLinux":
                    case "StandaloneWindows64":
                    case "StandaloneLinux64":
                    case "StandaloneLinuxUniversal":
                        result = "pc";
                        break;
                    case "iPhone":
                    case "iOS":
                        result = "iOS";
                        break;
                    case "Android":
                        result = "Android";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.OSXPlayer:
                        result = "pc";
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        result = "iOS";
                        break;
                    case RuntimePlatform.Android:
                        result = "Android";
                        break;

                    default:
                        break;
                }
            }
            return result;
        }
    }
}
