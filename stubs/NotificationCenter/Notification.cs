// Stand-in for the Unity community NotificationCenter: Notification, what an observer receives.
using UnityEngine;

public class Notification
{
    public Component sender;
    public string name;
    public object data;

    public Notification(Component sender, string name, object data)
    {
        this.sender = sender;
        this.name = name;
        this.data = data;
    }
}
