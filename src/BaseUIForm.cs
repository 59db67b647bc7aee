using UnityEngine;

namespace GameFrameWork
{
    /// <summary>
    /// Base of every UI form. A form sets CurrentUIType in its Awake; UIManager calls Display when
    /// the form opens and Hiding when it closes.
    /// </summary>
    public class BaseUIForm : MonoBehaviour
    {
        /// <summary>
        /// Made with the component, so it exists before any Awake writes to it.
        /// </summary>
        private UIType _CurrentUIType = new UIType();

        public UIType CurrentUIType
        {
            get { return _CurrentUIType; }
            set { _CurrentUIType = value; }
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        public virtual void Display()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 隐藏窗体
        /// </summary>
        public virtual void Hiding()
        {
            gameObject.SetActive(false);
        }
    }
}
