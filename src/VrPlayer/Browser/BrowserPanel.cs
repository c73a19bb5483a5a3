namespace VrPlayer.Browser
{
    using System;
    using UnityEngine.Events;

    public class LoadStartEvent : UnityEvent { }
    public class AddressEvent : UnityEvent<string> { }
    public class DownloadEvent : UnityEvent<string, string> { }
    public class PageIconEvent : UnityEvent<string, byte[]> { }
    public class PageChangeEvent : UnityEvent<string, string> { }
    [Serializable]
    public class FocusOnEditerEvent : UnityEvent<bool, string> { }

}
