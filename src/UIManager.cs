using System.Collections.Generic;
using UnityEngine;

namespace GameFrameWork
{
    /// <summary>
    /// Opens and closes the UI forms by name. The first ShowUIForms of a name loads the prefab of that
    /// name from Resources and keeps the one instance, "name(Clone)", for every later show. Forms hang
    /// under the UI root this manager sits on: Canvas/layer/Normal|Fixed|PopUp/name(Clone), so Fixed
    /// forms lie over Normal ones and PopUp forms over both; the form shown last is the last of its
    /// node. The root is kept across scene loads.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// The layer of a form shown without one.
        /// </summary>
        private const string DefaultLayer = "uilayer_1";

        private static UIManager _Instance = null;
        //所有加载过的窗体
        private Dictionary<string, BaseUIForm> _DicALLUIForms = new Dictionary<string, BaseUIForm>();
        //当前打开的窗体
        private Dictionary<string, BaseUIForm> _DicCurrentShowUIForms = new Dictionary<string, BaseUIForm>();

        /// <summary>
        /// Finds the UI root in the scene, or makes one named "Canvas".
        /// </summary>
        public static UIManager GetInstance()
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(UIManager)) as UIManager;
                if (_Instance == null)
                {
                    _Instance = new GameObject("Canvas").AddComponent<UIManager>();
                }
                DontDestroyOnLoad(_Instance.gameObject);
            }
            return _Instance;
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="uiFormName">窗体名称(预设的名称)</param>
        public void ShowUIForms(string uiFormName)
        {
            ShowUIForms(uiFormName, DefaultLayer);
        }

        /// <summary>
        /// 显示窗体. A form that is already open is only brought over the others of its kind; its
        /// Display runs again only after it has been closed.
        /// </summary>
        /// <param name="uiFormName">窗体名称(预设的名称)</param>
        /// <param name="layer">the node under the root that holds the form when it is first loaded</param>
        public void ShowUIForms(string uiFormName, string layer)
        {
            if (string.IsNullOrEmpty(uiFormName))
            {
                return;
            }
            BaseUIForm baseUIForm = LoadFormsToAllUIFormsCatch(uiFormName, layer);
            if (baseUIForm == null)
            {
                return;
            }
            baseUIForm.transform.SetAsLastSibling();
            if (_DicCurrentShowUIForms.ContainsKey(uiFormName) && baseUIForm.gameObject.activeSelf)
            {
                return;
            }
            // Marked open before Display, so a Display that closes its own form leaves it closed.
            _DicCurrentShowUIForms[uiFormName] = baseUIForm;
            baseUIForm.Display();
        }

        /// <summary>
        /// 关闭窗体. Closing a form that is not open does nothing.
        /// </summary>
        /// <param name="uiFormName">窗体名称</param>
        public void CloseUIForms(string uiFormName)
        {
            BaseUIForm baseUIForm;
            if (string.IsNullOrEmpty(uiFormName) || !_DicCurrentShowUIForms.TryGetValue(uiFormName, out baseUIForm))
            {
                return;
            }
            _DicCurrentShowUIForms.Remove(uiFormName);
            if (baseUIForm != null)
            {
                baseUIForm.Hiding();
            }
        }

        /// <summary>
        /// The form already loaded under this name, else the form loaded now. A form destroyed since
        /// its load is loaded again.
        /// </summary>
        private BaseUIForm LoadFormsToAllUIFormsCatch(string uiFormName, string layer)
        {
            BaseUIForm baseUIForm;
            _DicALLUIForms.TryGetValue(uiFormName, out baseUIForm);
            if (baseUIForm == null)
            {
                _DicCurrentShowUIForms.Remove(uiFormName);
                baseUIForm = LoadUIForm(uiFormName, layer);
            }
            return baseUIForm;
        }

        /// <summary>
        /// 加载窗体: instantiates the prefab under the layer node, lets its Awake set the form type,
        /// then moves it under the node of that type.
        /// </summary>
        private BaseUIForm LoadUIForm(string uiFormName, string layer)
        {
            GameObject prefab = Resources.Load<GameObject>(uiFormName);
            if (prefab == null)
            {
                Debug.LogError("UIManager: no prefab for the form " + uiFormName);
                return null;
            }
            Transform layerNode = GetLayerNode(string.IsNullOrEmpty(layer) ? DefaultLayer : layer);
            GameObject goCloneUIPrefab = Instantiate(prefab, layerNode);
            goCloneUIPrefab.name = uiFormName + "(Clone)";
            // An active clone has run its Awake already; this runs it for a prefab saved inactive.
            goCloneUIPrefab.SetActive(true);
            BaseUIForm baseUIForm = goCloneUIPrefab.GetComponent<BaseUIForm>();
            if (baseUIForm == null)
            {
                Debug.LogError("UIManager: the prefab " + uiFormName + " has no BaseUIForm");
                Destroy(goCloneUIPrefab);
                return null;
            }
            goCloneUIPrefab.transform.SetParent(layerNode.Find(baseUIForm.CurrentUIType.UIForms_Type.ToString()), false);
            _DicALLUIForms[uiFormName] = baseUIForm;
            return baseUIForm;
        }

        /// <summary>
        /// The node of a layer under the root, made with its Normal, Fixed and PopUp nodes in that
        /// order the first time it is asked for.
        /// </summary>
        private Transform GetLayerNode(string layer)
        {
            Transform layerNode = transform.Find(layer);
            if (layerNode == null)
            {
                layerNode = MakeNode(transform, layer);
                MakeNode(layerNode, UIFormType.Normal.ToString());
                MakeNode(layerNode, UIFormType.Fixed.ToString());
                MakeNode(layerNode, UIFormType.PopUp.ToString());
            }
            return layerNode;
        }

        private Transform MakeNode(Transform parent, string nodeName)
        {
            Transform node = new GameObject(nodeName).transform;
            node.SetParent(parent, false);
            return node;
        }
    }
}
