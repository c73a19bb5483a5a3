using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VrPlayer.Library;
using VRTK;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Events;

namespace VrPlayer.Browser
{
    public class BrowserPanel : MonoBehaviour
    {
        public UGUI_BrowserPanel controllerPanel;
        private const int ICON_EVENT_MAX = 3;
        private int mHoverX;
        private int mHoverY;

        bool mFocusOnEditer = false;

        public int mWidth = 1280;
        public int mHeight = 720;
        public int shortcutWidth = 480;
        public int shortcutHeight = 240;

        public bool enableInput = false;

        public LoadStartEvent addressLoadStart = new LoadStartEvent();
        public AddressEvent addressLoadEnd = new AddressEvent();
        public PageChangeEvent addressHasChanged = new PageChangeEvent();
        public PageIconEvent iconDataEvent = new PageIconEvent();  
        public PageIconEvent thumbDataEvent = new PageIconEvent();
        public DownloadEvent downloadNotify = new DownloadEvent();
        public FocusOnEditerEvent focusEditorEvent = new FocusOnEditerEvent();

        private readonly float factor = Mathf.PI / (24 * Mathf.Sin(Mathf.PI / 24));

        bool leftHandHover = false;
        bool headsetHover = false;
        bool rightHandHover = false;

        private Vector3 headsetEnterPos = Vector3.zero;
        private Vector3 leftEnterPos = Vector3.zero;
        private Vector3 rightEnterPos = Vector3.zero;

        private const string rightHandName = "RightController";
        private const string leftHandName = "LeftController";
        private const string headsetName = "Headset";

        private bool loadEndHasNotify = true;
        private bool iconEventHasNotify = true;
        private bool thumbEventHasNotify = true;
        private int iconEventTimes = 0;
        private int thumbEventTimes = 0;
        private byte[] m_IconPngData = null;
        private string prevAddress = string.Empty;
        private const int THUMB_WAIT_MAX = 20;

        bool oldFocusMirror = false;
        bool oldShowMirror = false;
        private List<VRTK_Pointer> m_Pointers = new List<VRTK_Pointer>();

        private bool mBrowserInit { get { return BrowserBase.instance.Browser_HasInited(); } }


        private string currentAddress { get { return GetCurrentAddress(); } }

        private bool GetScrollDelta(out float delta)
        {
            Vector2 axis = Vector2.zero;
            delta = 0;
            foreach(VRTK_Pointer pointer in m_Pointers)
            {
                if (pointer.isActiveAndEnabled && pointer.controllerEvents != null)
                {
                    axis = pointer.controllerEvents.GetTouchpadAxis();
                    if(axis != Vector2.zero)
                    {
                        if (IsLeftVaild(pointer.name) && leftHandHover
                            || IsRightVaild(pointer.name) && rightHandHover
                            || IsHeadsetVaild(pointer.name) && headsetHover)
                        {
                            delta = axis.y;
                        }
                    }
                   
                }
            }
            return Mathf.Abs(delta) > float.Epsilon;
        }

        private void HandleMouseHover(float x, float y, float width, float height)
        {
            if (mBrowserInit && enableInput && Time.frameCount % 2 == 0)
            {
                int xParam = 0;
                int yParam = 0;

                if (pressed)
                {
                    float delta = 0;
                    if (GetScrollDelta(out delta))
                    {
                        xParam = mPressX;
                        yParam = mPressY + (int)(height * delta);
                        if (mScrollX != xParam || mScrollY != yParam)
                        {
                            BrowserBase.instance.Browser_SendMouseMove(xParam, yParam, 0);
                        }
                        mScrollX = xParam;
                        mScrollY = yParam;
                        isScroll = true;
                    }
                    else
                    {
                        xParam = (int)(x * width);
                        yParam = (int)(y * height);

                        if (mHoverX != xParam || mHoverY != yParam)
                        {
                            BrowserBase.instance.Browser_SendMouseMove(xParam, yParam, 0);
                        }
                        mHoverX = xParam;
                        mHoverY = yParam;
                        isScroll = false;
                    }

                }
                else
                {
                    mHoverX = (int)(x * width);
                    mHoverY = (int)(y * height);
                }
            }
        }

        public void DisableFocus()
        {
            if (mBrowserInit && mFocusOnEditer)
            {
                BrowserBase.instance.Browser_SendMouseDown(0, 0);
                BrowserBase.instance.Browser_SendMouseUp(0, 0);
            }
        }

        private int mPressX;
        private int mPressY;

        private int mScrollX;
        private int mScrollY;
        private bool isScroll = false;

        bool pressed = false;
        private void HandleMouseDown()
        {
            if (mBrowserInit && enableInput)
            {
                BrowserBase.instance.Browser_SendMouseDown(mHoverX, mHoverY);
                pressed = true;
                isScroll = false;
                mPressX = mHoverX;
                mPressY = mHoverY;
            }
        }

        private void HandleMouseUp()
        {
            if (mBrowserInit && enableInput)
            {
                if (isScroll)
                    BrowserBase.instance.Browser_SendMouseUp(mScrollX, mScrollY);
                else 
                    BrowserBase.instance.Browser_SendMouseUp(mHoverX, mHoverY);

                pressed = false;
                isScroll = false;
            }
        }

        public void HandleGoForward()
        {
            BrowserBase.instance.Browser_GoForward(); 
        }

        public void HandleGoBack()
        {
            BrowserBase.instance.Browser_GoBack();
        }

        public int loadUrlAddress(string address)
        {
            int result = int.MaxValue;
            if (mBrowserInit)
            {
                result = BrowserBase.instance.Browser_LoadUrl(address);
            }
            return result;
        }

        public int Browser_Reload()
        {
            return BrowserBase.instance.Browser_Reload();
        }

        public byte[] GetIconData()
        {
            if (mBrowserInit)
            {
                if (m_IconPngData != null)
                {
                    return m_IconPngData;
                }
            }
            return null;
        }


        public string GetBrowseHeadline()
        {
            return BrowserBase.instance.Browser_GetTitle();
        }

        public byte[] GetShortcutPNG()
        {
            return BrowserBase.instance.Browser_GetImagePNG();
        }

        private void RegisterEvent()
        {
            foreach(VRTK_Pointer pointer in m_Pointers)
            {
                DestinationMarkerEventHandler pointerHandler = DoPointerInEvent;
                DestinationMarkerEventHandler pointerEnterHandler = DoPointerEnterEvent;
                DestinationMarkerEventHandler pointerLeaveHandler = DoPointerExitEvent;

                pointer.DestinationMarkerHover += pointerHandler;
                pointer.DestinationMarkerEnter += pointerEnterHandler;
                pointer.DestinationMarkerExit += pointerLeaveHandler;

                ControllerInteractionEventHandler buttonHandler = DoSelectionPressed;
                ControllerInteractionEventHandler releasedHandler = DoSelectionReleased;

                pointer.SelectionButtonPressed += buttonHandler;
                pointer.SelectionButtonReleased += releasedHandler;
            }
        }

        private void UnRegisterEvent()
        {
            foreach(VRTK_Pointer pointer in m_Pointers)
            {
                DestinationMarkerEventHandler pointerHandler = DoPointerInEvent;
                DestinationMarkerEventHandler pointerEnterHandler = DoPointerEnterEvent;
                DestinationMarkerEventHandler pointerLeaveHandler = DoPointerExitEvent;

                pointer.DestinationMarkerHover -= pointerHandler;
                pointer.DestinationMarkerEnter -= pointerEnterHandler;
                pointer.DestinationMarkerExit -= pointerLeaveHandler;

                ControllerInteractionEventHandler buttonHandler = DoSelectionPressed;
                ControllerInteractionEventHandler releasedHandler = DoSelectionReleased;

                pointer.SelectionButtonPressed -= buttonHandler;
                pointer.SelectionButtonReleased -= releasedHandler;
            }
        }

        private void DoSelectionReleased(object sender, ControllerInteractionEventArgs e)
        {
            HandleMouseUp();
        }

        private void DoSelectionPressed(object sender, ControllerInteractionEventArgs e)
        {
            VRTK_Pointer pointer = (VRTK_Pointer)sender;
            if (IsVaild(pointer.name))
            {
                HandleMouseDown();
            }
        }

        private bool IsRightVaild(string name)
        {
            return rightHandHover && name.Equals(rightHandName);
        }

        private bool IsLeftVaild(string name)
        {
            return leftHandHover && name.Equals(leftHandName);
        }

        private bool IsHeadsetVaild(string name)
        {
            return headsetHover && name.Equals(headsetName);
        }

        private bool IsVaild(string name)
        {
            return IsLeftVaild(name) || IsRightVaild(name) || IsHeadsetVaild(name);
        }

        private void DoPointerInEvent(object sender, DestinationMarkerEventArgs e)
        {
            Vector3 pos = Vector3.zero;
            VRTK_Pointer pointer = (VRTK_Pointer)sender;
            bool valid = false;
            if (IsRightVaild(pointer.name) && e.destinationPosition != rightEnterPos)
            {
                valid = true;
                rightEnterPos = e.destinationPosition;           
            }
            else if (IsLeftVaild(pointer.name) && e.destinationPosition != leftEnterPos)
            {
                leftEnterPos = e.destinationPosition;
                valid = true;
            }
            else if (IsHeadsetVaild(pointer.name) && e.destinationPosition != headsetEnterPos)
            {
                headsetEnterPos = e.destinationPosition;
                valid = true;
            }

            if (valid)
            {
                float raidus_Y = 25.9f;
                float raidus_X = 26.1f;

                pos = transform.InverseTransformPoint(e.destinationPosition);

                Vector2 pagePoint = new Vector2((pos.x / raidus_Y) * factor, pos.z / raidus_X);
                pagePoint = new Vector2(pagePoint.x + 0.5f, pagePoint.y + 0.5f);
                HandleMouseHover(pagePoint.x, pagePoint.y, mWidth, mHeight);
            }
        }

        private void DoPointerExitEvent(object sender, DestinationMarkerEventArgs e)
        {
            VRTK_Pointer pointer = (VRTK_Pointer)sender;
            if (e.target == transform && pointer.isActiveAndEnabled)
            {
                if (pointer.name.Equals(leftHandName))
                {
                    leftHandHover = false;
                    leftEnterPos = Vector3.zero;
                }
                else if (pointer.name.Equals(rightHandName))
                {
                    rightHandHover = false;
                    rightEnterPos = Vector3.zero;
                }
                else if (pointer.name.Equals(headsetName))
                {
                    headsetHover = false;
                    headsetEnterPos = Vector3.zero;
                }
            }
        }

        private void DoPointerEnterEvent(object sender, DestinationMarkerEventArgs e)
        {
            VRTK_Pointer pointer = (VRTK_Pointer)sender;
           
            if (e.target == transform && pointer.isActiveAndEnabled)
            {
                if (pointer.name.Equals(leftHandName))
                {
                    leftHandHover = true;
                    leftEnterPos = e.destinationPosition;

                }
                else if (pointer.name.Equals(rightHandName))
                {
                    rightHandHover = true;
                    rightEnterPos = e.destinationPosition;
                }
                else if (pointer.name.Equals(headsetName))
                {
                    headsetHover = true;
                    headsetEnterPos = e.destinationPosition;
                }
            }
        }

        public string GetCurrentAddress()
        {
            return BrowserBase.instance.Browser_GetUrl();
        }

        public static BrowserPanel instance = null;
        void Awake()
        {
            if (instance == null)
                instance = this;
            else
                Destroy(this);

            
            VRTK_SDKManager.instance.GetComponentsInChildren<VRTK_Pointer>(true, m_Pointers);
        }

        void OnDestroy()
        {
        }

        void OnEnable()
        {
            RegisterEvent();
            mFocusOnEditer =false;
        }

        void OnDisable()
        {
            UnRegisterEvent();
        }

        public LoadStatus GetBrowserLoadStatus()
        {
            return BrowserBase.instance.Browser_GetLoadStatus();
        }

        public void ShowMirrorViewer (bool show)
        {
            
        }

       
        private byte[] GetIconData(byte[] rawData, int width, int height, TextureFormat format)
        {
            Texture2D texture = new Texture2D(width, height, format, false);
            texture.LoadRawTextureData(rawData);
            texture.Apply();

            byte[] png = texture.EncodeToPNG();
            Destroy(texture);
            return png;
        }

        private LoadStatus prevLoadStatus = LoadStatus.END;
        void Update()
        {
            if (mBrowserInit && Time.frameCount % 10 == 0)
            {
                StringBuilder msg = new StringBuilder(2048);
                bool focused = false;
                string downloadUrl = string.Empty;
                string suggestName = string.Empty;
                string newAddress = string.Empty;
                if(BrowserBase.instance.Browser_IsFocusOnEditer(ref focused, msg))
                {
                    focusEditorEvent.Invoke(focused, msg.ToString());
                    mFocusOnEditer = focused;
                }

                newAddress = currentAddress;
                if (!string.IsNullOrEmpty(newAddress) && !newAddress.Equals(prevAddress))
                {
                    LogManager.Info("Address has been changed new = " + newAddress + " old = " + prevAddress);
                    if (addressHasChanged != null) addressHasChanged.Invoke(newAddress, GetBrowseHeadline());
                    thumbEventHasNotify = false;
                    loadEndHasNotify = false;
                    iconEventHasNotify = false;
                    iconEventTimes = 0;
                    m_IconPngData = null;
                }
                prevAddress = newAddress;

                if (!iconEventHasNotify)
                {
                    int width = 0, height = 0;
                    byte[] iconRaw = null;
                    byte[] iconPngData = null;
                    TextureFormat format = TextureFormat.RGBA32;
                    bool iconRet = BrowserBase.instance.Browser_GetFavIcon(out iconRaw, ref width, ref height, ref format);

                    if (iconRet)
                    {
                        iconPngData = GetIconData(iconRaw, width, height, format);
                        LogManager.Info("Browser_GetFavIcon success iconRaw = "+ (iconRaw != null&& iconRaw.Length > 0)+ " iconPngData = " + (iconPngData != null && iconPngData.Length > 0) +" width = "+width+" height = "+height + " addr = "+ currentAddress);
                        if(iconPngData != null)
                        {
                            if (iconDataEvent != null)
                            {
                                iconDataEvent.Invoke(currentAddress, iconPngData);
                            }
                            LogManager.Info("width = "+width + " height = "+height +" addr = "+currentAddress);

                            m_IconPngData = iconPngData;
                            if (++iconEventTimes > ICON_EVENT_MAX)
                            {
                                iconEventTimes = 0;
                                iconEventHasNotify = true;
                            }
                        }
                    }
                }          

                if ((!thumbEventHasNotify && loadEndHasNotify) 
                    || (!thumbEventHasNotify && ++thumbEventTimes > THUMB_WAIT_MAX))
                {
                    byte[] thumb = GetShortcutPNG();
                    LogManager.Info(" thumb = " + (thumb != null && thumb.Length > 0));
                    if (thumb != null)
                    {
                        if (thumbDataEvent != null) thumbDataEvent.Invoke(currentAddress, thumb);
                        thumbEventHasNotify = true;
                        thumbEventTimes = 0;
                    }
                }

                LoadStatus loadStatus = BrowserBase.instance.Browser_GetLoadStatus();
                if (prevLoadStatus != loadStatus)
                {
                    if(loadStatus == LoadStatus.END)
                    {
                        if (addressLoadEnd != null) addressLoadEnd.Invoke( currentAddress);
                        loadEndHasNotify = true;
                    }
                    else if (loadStatus == LoadStatus.START)
                    {
                        if (addressLoadStart != null) addressLoadStart.Invoke();
                        loadEndHasNotify = false;
                    }
                    else if(loadStatus == LoadStatus.ERROR)
                    {
                        loadEndHasNotify = false;
                        LogManager.Error("----- load error");
                    }
                }
                prevLoadStatus = loadStatus;

                bool hasDownload = BrowserBase.instance.Browser_GetDownloadUrl(out downloadUrl,out suggestName);
                if (hasDownload)
                {
                    LogManager.Info("Has clicked downloaded " + hasDownload + " downloadUrl = " + downloadUrl + " suggestName = " + suggestName);    
                    if(downloadNotify != null)
                    {
                        downloadNotify.Invoke(downloadUrl,suggestName);
                    }
                }
            }
        }          

        private void MirrorFocusHandler()
        {
        }


        private void MirrorCloseHandler()
        {
            if (controllerPanel != null)
                controllerPanel.BrowserPanelShow();
        }
    }

    public class LoadStartEvent : UnityEvent { }
    public class AddressEvent : UnityEvent<string> { }
    public class DownloadEvent : UnityEvent<string, string> { }
    public class PageIconEvent : UnityEvent<string, byte[]> { }
    public class PageChangeEvent : UnityEvent<string, string> { }
    [Serializable]
    public class FocusOnEditerEvent : UnityEvent<bool, string> { }
}
