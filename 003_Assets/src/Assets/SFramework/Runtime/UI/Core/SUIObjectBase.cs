/*
 * Base MonoBehaviour for UI panels that turns Unity's lifecycle callbacks into overridable UI_
 * hooks, plus helpers that find children of _rootPanel and wire Button clicks. Start runs
 * UI_Start, UI_RegisterEvent, UI_RefreshInfo and then UI_BindTouchEvent, and OnDestroy unregisters
 * events before UI_OnDestroy. A subclass must assign _rootPanel, as the panels here do in
 * UI_Awake, before it uses any helper.
 */
using UnityEngine;

namespace SFramework
{
    public class SUIObjectBase : MonoBehaviour
    {
        public delegate void ClickDelegate(GameObject buttonObject);
        public GameObject _rootPanel = null;

        //--------------------
        //
        // Unity
        //
        //--------------------
        private void Awake()
        {
            UI_Awake();
        }

        private void Start()
        {
            UI_Start();
            // Events are registered before UI_RefreshInfo so the first refresh can already rely on
            // them.
            UI_RegisterEvent();
            UI_RefreshInfo();
            UI_BindTouchEvent();
        }

        private void Update()
        {
            UI_Update();
        }

        private void OnDestroy()
        {
            // Unregistering comes first so UI_OnDestroy cleanup never runs while event handlers
            // are still attached.
            UI_UnregisterEvent();
            UI_OnDestroy();
        }

        //--------------------
        //
        // Method
        //
        //--------------------
        public GameObject GetSubUI(string path)
        {
            // Path is relative to _rootPanel, e.g. "Text_Title". Transform.Find returns null when
            // nothing matches, so a missing child throws at the next line.
            var subUI = _rootPanel.transform.Find(path);
            return subUI.gameObject;
        }

        public void BindButtonClick(string path, ClickDelegate method)
        {
            GameObject buttonObject = _rootPanel.transform.Find(path).gameObject;
            var button = buttonObject.GetComponent<UnityEngine.UI.Button>();
            // The lambda captures buttonObject so the handler learns which button fired. Each call
            // adds another listener, so binding the same button twice runs the handler twice per
            // click.
            button.onClick.AddListener(() =>
            {
                method(buttonObject);
            });
        }

        public void BindButtonClick(GameObject buttonObject, ClickDelegate method)
        {
            var button = buttonObject.GetComponent<UnityEngine.UI.Button>();
            button.onClick.AddListener(() =>
            {
                method(buttonObject);
            });
        }

        //--------------------
        //
        // User-Implement
        //
        //--------------------
        public virtual void UI_Awake() { }
        public virtual void UI_Start() { }
        public virtual void UI_Update() { }
        public virtual void UI_OnDestroy() { }
        public virtual void UI_RegisterEvent() { }
        public virtual void UI_UnregisterEvent() { }
        public virtual void UI_RefreshInfo() { }
        public virtual void UI_BindTouchEvent() { }
    }
}
