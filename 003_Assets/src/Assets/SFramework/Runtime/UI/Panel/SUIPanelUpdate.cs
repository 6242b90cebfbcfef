/*
 * Progress display for the update screen: Awake finds Panel_Update under the Canvas_Update(Clone)
 * object and caches its Text_Info and Image_Progress children. Callers then drive it through
 * SetProgressPercent and SetUpdateInfo. It never changes the panel's active state.
 */
using SFramework;
using UnityEngine;
using UnityEngine.UI;

namespace SFramework
{
    /// <summary>
    /// <para>SUIPanel_Update。</para>
    /// </summary>
    public class SUIPanelUpdate : SUIObjectBase
    {
        //--------------------
        //
        // 变量
        //
        //--------------------
        private GameObject Text_Info = null;
        private GameObject Image_Progress = null;

        //--------------------
        //
        // 覆写
        //
        //--------------------
        public override void UI_Awake()
        {
            Debug.Log("SUIPanelUpdate -> Awake()");

            var o = GameObject.Find("Canvas_Update(Clone)");
            _rootPanel = o.transform.Find("Panel_Update").gameObject;
            Text_Info = _rootPanel.transform.Find("Text_Info").gameObject;
            Image_Progress = _rootPanel.transform.Find("Image_Progress").gameObject;
        }

        public override void UI_Start()
        {
            Debug.Log("SUIPanelUpdate -> Start()");
        }

        //--------------------
        //
        // 方法
        //
        //--------------------
        public void SetProgressPercent(float percent)
        {
            // Clamps to the 0 to 1 range that fillAmount uses, e.g. 1.3 becomes 1 and -0.2 becomes
            // 0. A NaN fails both comparisons and passes through unchanged.
            if (percent <= 0)
            {
                percent = 0;
            }

            if (percent >= 1)
            {
                percent = 1;
            }
            Image_Progress.GetComponent<Image>().fillAmount = percent;
        }

        public void SetUpdateInfo(string info)
        {
            // Replaces the whole text each call rather than appending.
            Text_Info.GetComponent<Text>().text = info;
        }
    }
}
