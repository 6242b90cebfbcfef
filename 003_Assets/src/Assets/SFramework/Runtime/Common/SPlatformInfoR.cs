/*
 * Maps the running platform to one of four names: "Windows", "MacOS", "iOS" or "Android". In the
 * editor it reads the editor's active build target through reflection, finding the UnityEditor
 * assembly among the loaded ones so this runtime code needs no compile-time reference to it. In a
 * player it switches on Application.platform instead. The property and the method hold the same
 * mapping and return the same result, and any target or platform not listed falls back to
 * "Windows".
 */
using System;
using System.Reflection;
using UnityEngine;

namespace SFramework
{
    /// <summary>
    /// 平台相关信息[Runtime]
    /// </summary>
    public class SPlatformInfoR
    {
        /// <summary>
        /// Last build target read by reflection; null until the first successful read.
        /// </summary>
        private static string activeBuildTargetCache = null;
        /// <summary>
        /// 编辑器UnityEditor模式下获取平台信息
        /// </summary>
        public static string UnityEditor_EditorUserBuildSettings_activeBuildTarget
        {
            get
            {
                // The cache is reused only during play mode; in edit mode every read reflects
                // again, so a switched build target is picked up.
                if (UnityEngine.Application.isPlaying && !string.IsNullOrEmpty(activeBuildTargetCache))
                {
                    return activeBuildTargetCache;
                }

                Assembly[] assemblyArray = AppDomain.CurrentDomain.GetAssemblies();
                for (int index = 0; index < assemblyArray.Length; index++)
                {
                    Assembly assembly = assemblyArray[index];

                    // Only an assembly named exactly "UnityEditor" is used; when none is loaded
                    // the loop ends and null is returned.
                    if (assembly.GetName().Name != "UnityEditor")
                    {
                        continue;
                    }

                    Type editorUserBuildSettingsType = assembly.GetType("UnityEditor.EditorUserBuildSettings");
                    PropertyInfo activeBuildTargetProp = editorUserBuildSettingsType.GetProperty("activeBuildTarget");
                    // The getter is static, so it is invoked with a null target; ToString on the
                    // returned enum gives its member name, e.g. "StandaloneWindows64", which is
                    // the form the string switches below match.
                    string buildTarget = activeBuildTargetProp.GetGetMethod().Invoke(null, new object[] { }).ToString();
                    activeBuildTargetCache = buildTarget;
                    return buildTarget;
                }

                // A null result matches no case in the switches below, so the caller keeps its
                // "Windows" default.
                return null;
            }
        }
        /// <summary>
        /// 获取打包平台
        /// </summary>
        public static string BuildPlatformName
        {
            get
            {
                // Default used for anything unmatched, e.g. a Linux target or a null target name.
                string buildPlatformName = "Windows";
                bool isEditor = UnityEngine.Application.isEditor;
                if (isEditor)
                {
                    // Matching is on exact, case-sensitive enum member names, so several spellings
                    // map to the same result.
                    switch (UnityEditor_EditorUserBuildSettings_activeBuildTarget)
                    {
                        case "StandaloneWindows":
                        case "StandaloneWindows64":
                            buildPlatformName = "Windows";
                            break;
                        case "StandaloneOSXUniversal":
                        case "StandaloneOSXIntel":
                        case "StandaloneOSXIntel64":
                        case "StandaloneOSX":
                            buildPlatformName = "MacOS";
                            break;
                        case "iOS":
                        case "iPhone":
                            buildPlatformName = "iOS";
                            break;
                        case "Android":
                            buildPlatformName = "Android";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Reached only outside the editor, so editor runtime platforms such as
                    // WindowsEditor never need a case here.
                    switch (Application.platform)
                    {
                        case RuntimePlatform.OSXPlayer:
                            buildPlatformName = "MacOS";
                            break;
                        case RuntimePlatform.WindowsPlayer:
                            buildPlatformName = "Windows";
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            buildPlatformName = "iOS";
                            break;
                        case RuntimePlatform.Android:
                            buildPlatformName = "Android";
                            break;
                        default:
                            break;
                    }
                }

                return buildPlatformName;
            }
        }
        /// <summary>
        /// 获取打包平台
        /// </summary>
        public static string GetBuildPlatformName()
        {
            // Same mapping as BuildPlatformName, written out again rather than calling it; a
            // target added to one switch must be added to the other or the two will disagree.
            string buildPlatformName = "Windows";
            bool isEditor = UnityEngine.Application.isEditor;
            if (isEditor)
            {
                // Reads the reflection property, so in a player this is null and falls to default,
                // though that branch is skipped there anyway.
                switch (UnityEditor_EditorUserBuildSettings_activeBuildTarget)
                {
                    case "StandaloneWindows":
                    case "StandaloneWindows64":
                        buildPlatformName = "Windows";
                        break;
                    case "StandaloneOSXUniversal":
                    case "StandaloneOSXIntel":
                    case "StandaloneOSXIntel64":
                    case "StandaloneOSX":
                        buildPlatformName = "MacOS";
                        break;
                    case "iOS":
                    case "iPhone":
                        buildPlatformName = "iOS";
                        break;
                    case "Android":
                        buildPlatformName = "Android";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.OSXPlayer:
                        buildPlatformName = "MacOS";
                        break;
                    case RuntimePlatform.WindowsPlayer:
                        buildPlatformName = "Windows";
                        break;
                    case RuntimePlatform.IPhonePlayer:
                        buildPlatformName = "iOS";
                        break;
                    case RuntimePlatform.Android:
                        buildPlatformName = "Android";
                        break;
                    default:
                        break;
                }
            }

            return buildPlatformName;
        }
    }
}
