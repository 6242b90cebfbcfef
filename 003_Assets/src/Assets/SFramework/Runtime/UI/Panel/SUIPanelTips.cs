/*
 * Yes/No confirmation panel: Awake finds Panel_Tips under the Canvas_Update(Clone) object, hides
 * it and caches its title and info texts. Start then writes default text and binds Button_Yes and
 * Button_No. ShowTips fills both texts, stores one callback per button and shows the panel, and a
 * click hides the panel before running that button's stored callback once. If ShowTips runs before
 * Start, UI_RefreshInfo afterwards replaces its title and info with the default strings.
 */
using SFramework;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SFramework
{
    /// <summary>
    /// <para>SUIPanel_Tip。</para>
    /// </summary>
    public class SUIPanelTips : SUIObjectBase
    {
        //--------------------
        //
        // Variable
        //
        //--------------------
        private GameObject Text_Title = null;
        private GameObject Text_Info = null;

        private Action YesButtonAction = null;
        private Action NoButtonAction = null;

        //--------------------
        //
        // Override
        //
        //--------------------
        public override void UI_Awake()
        {
            Debug.Log("SUIPanelTips -> Awake()");

            // GameObject.Find only returns active objects, so the canvas must exist and be active
            // when this Awake runs.
            var o = GameObject.Find("Canvas_Update(Clone)");
            _rootPanel = o.transform.Find("Panel_Tips").gameObject;
            // Stays hidden until ShowTips activates it.
            _rootPanel.SetActive(false);

            Text_Title = GetSubUI("Text_Title");
            Text_Info = GetSubUI("Text_Info");
        }

        public override void UI_Start()
        {
        }

        public override void UI_RefreshInfo()
        {
            Text_Title.GetComponent<Text>().text = "UpdateTips";
            Text_Info.GetComponent<Text>().text = "Prepare For Update.";
        }

        public override void UI_BindTouchEvent()
        {
            BindButtonClick("Button_Yes", onClickButtonYes);
            BindButtonClick("Button_No", onClickButtonNo);
        }

        //--------------------
        //
        // Method
        //
        //--------------------
        private void onClickButtonYes(GameObject o)
        {
            Debug.Log("SUIPanelTips -> onClickButtonYes");

            _rootPanel.SetActive(false);
            if (YesButtonAction != null)
            {
                // The callback is copied and cleared before it is invoked, so a callback that
                // calls ShowTips again keeps the new action instead of having it wiped afterwards.
                var action = YesButtonAction;
                YesButtonAction = null;
                action();
            }
        }

        private void onClickButtonNo(GameObject o)
        {
            Debug.Log("SUIPanelTips -> onClickButtonNo");

            _rootPanel.SetActive(false);
            if (NoButtonAction != null)
            {
                var action = NoButtonAction;
                NoButtonAction = null;
                action();
            }
        }

        public void ShowTips(string title, string info, Action yesButtonAction, Action noButtonAction)
        {
            Text_Title.GetComponent<Text>().text = title;
            Text_Info.GetComponent<Text>().text = info;
            // Either action may be null, in which case that button only hides the panel.
            YesButtonAction = yesButtonAction;
            NoButtonAction = noButtonAction;
            _rootPanel.SetActive(true);
        }
    }
}
