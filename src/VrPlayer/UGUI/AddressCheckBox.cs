/*
 * Swaps between the address input and its context view based on whether a browser item is hovered.
 * While enabled, it polls the static BrowserItemHandler.hover flag every 0.1 seconds.
 */
using UnityEngine;

namespace VrPlayer.UGUI
{
    //地址输入的处理， 设计思路同label和input组件
    public class AddressCheckBox : MonoBehaviour
    {
        public GameObject input;
        public GameObject context;
        private bool prev;

        void OnEnable()
        {
            // Each enable starts from the input view with hover cleared, so a stale hover does not
            // show the context at once.
            context.SetActive(false);
            input.SetActive(true);
            prev = false;
            BrowserItemHandler.hover = false;
            InvokeRepeating("AddressMonitor", 0f, 0.1f);
        }

        void OnDisable()
        {
            CancelInvoke("AddressMonitor");
        }

        private void AddressMonitor()
        {
            bool hasEnter = BrowserItemHandler.hover;
            // SetActive is called only when the flag changes, not on every tick.
            if (hasEnter != prev)
            {
                if (hasEnter)
                {
                    context.SetActive(true);
                    input.SetActive(false);
                }
                else
                {
                    context.SetActive(false);
                    input.SetActive(true);
                }
                prev = hasEnter;
            }
        }
    }
}
