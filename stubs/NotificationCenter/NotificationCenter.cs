// Stand-in for the Unity community NotificationCenter: observers register for a notification name; posting sends a
// message named like the notification (SendMessage, the Notification as argument) to each live observer.
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    private static readonly NotificationCenter m_DefaultCenter = new NotificationCenter();
    private readonly Dictionary<string, List<Component>> m_Observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        return m_DefaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            Debug.Log("Null name specified for notification in AddObserver.");
            return;
        }
        List<Component> list;
        if (!m_Observers.TryGetValue(name, out list))
        {
            list = new List<Component>();
            m_Observers[name] = list;
        }
        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void PostNotification(Component sender, string name, object data)
    {
        PostNotification(new Notification(sender, name, data));
    }

    public void PostNotification(Notification notification)
    {
        if (string.IsNullOrEmpty(notification.name))
        {
            Debug.Log("Null name sent to PostNotification.");
            return;
        }
        List<Component> list;
        if (!m_Observers.TryGetValue(notification.name, out list))
        {
            return;
        }
        list.RemoveAll(observer => observer == null);
        foreach (Component observer in list.ToArray())
        {
            if (observer != null)
            {
                observer.SendMessage(notification.name, notification, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
