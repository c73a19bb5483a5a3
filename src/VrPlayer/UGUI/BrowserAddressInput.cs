/*
 * Address bar for the browser. Tapping the address opens the input method seeded with the current
 * text, and each edit is mirrored into the label. Finishing input or pressing Enter opens the
 * browser panel and posts the address under BrowserParamCb. The buttons are found as children
 * named Address and Enter and may be absent.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Input;
using VrPlayer.Views;

namespace VrPlayer.UGUI
{
    public class BrowserAddressInput : MonoBehaviour
    {
        const string addressStr = "Address";//实例化的字符串
        const string enterStr = "Enter";
        Button enterBtn;
        Button addressBtn;//声明实例化参数
        protected Text addressText;

        void Awake()
        {
            Transform enterTrans = this.transform.Find(enterStr);
            // A missing child leaves the button null, and OnEnable and OnDisable then skip it.
            if (enterTrans)
            {
                enterBtn = enterTrans.GetComponent<Button>();//实例化声明的组件
            }

            Transform addressTrans = this.transform.Find(addressStr);
            if (addressTrans)
            {
                addressBtn = addressTrans.GetComponent<Button>();//实例化声明的组件
                addressText = addressTrans.GetComponentInChildren<Text>(true);
            }
        }

        void OnEnable()//调用onClick时事件处理程序将被调用
        {
            // Listeners are added here and removed in OnDisable, so enabling the object again does
            // not register them twice.
            if (enterBtn != null)
            {
                enterBtn.onClick.AddListener(AccessAddress);
            }

            if (addressBtn != null)
            {
                addressBtn.onClick.AddListener(OnClickHander);
            }

        }

        void OnDisable()
        {
            if (enterBtn != null)
            {
                enterBtn.onClick.RemoveListener(AccessAddress);//移除多个
            }

            if (addressBtn != null)
            {
                addressBtn.onClick.RemoveListener(OnClickHander);//移除多个
            }
        }
        /// <summary>
        /// 访问URL地址
        /// </summary>
        protected virtual void AccessAddress()
        {
            // Switches the view before posting the address, then unregisters the input callbacks
            // that OnClickHander registered.
            ViewRoot.instance.OnClickUi(new UGUI_BrowserPanelContext());//UI切换
            NotificationCenter.DefaultCenter().PostNotification(this, "BrowserParamCb", addressText.text);//处理地址，将文本的参数传给BrowserPanel
            InputMethodManager.m_Instance.UnRegisterInputCb();//更改
        }

        void OnClickHander()//处理地址的输入
        {
            InputMethodManager.m_Instance.RegisterInputCb(HandlerCallback, EndInputHandler, addressText.text);//注册的输入方法，	HandlerCallback， EndInputHandler，addressText.text文本参数
        }

        void EndInputHandler(string context)//输入的上下文，
        {
            addressText.text = context;
            //处理URL访问
            AccessAddress();//访问地址
        }

        /// <summary>
        /// Called with the text so far, keeping the label in step while typing.
        /// </summary>
        void HandlerCallback(string context, int length)
        {
            addressText.text = context;
        }
    }
}
