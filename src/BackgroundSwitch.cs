using UnityEngine;

/// <summary>
/// Shows the chosen environment (background) around the user and switches the environment light.
/// A background is a GameObject named by its id (SystemDefaultConfig.backgrounds: "Seafloor" ...
/// "Black") under backgroundRoot; only the current one is active. The light is lightObject (or
/// the child "Light" of backgroundRoot). The state is static, so the settings can change it while
/// no switch is in the scene; the switch applies it when it wakes.
/// </summary>
public class BackgroundSwitch : MonoBehaviour
{
    /// <summary>
    /// Parent of the background objects; this object's transform when not set.
    /// </summary>
    public Transform backgroundRoot;
    /// <summary>
    /// The environment light; the child "Light" of backgroundRoot when not set.
    /// </summary>
    public GameObject lightObject;

    private static BackgroundSwitch m_Instance;
    private static string m_CurBackground = SystemDefaultConfig.defaultBackground;
    private static bool m_LightOn = true;
    private static bool m_LightSystemStatus = true;

    /// <summary>
    /// Id of the background shown, one of SystemDefaultConfig.backgrounds.
    /// </summary>
    public static string curBackground
    {
        get { return m_CurBackground; }
    }

    /// <summary>
    /// Name of the current background in the interface language.
    /// </summary>
    public static string curBackgroundName
    {
        get { return TranslateName2Text(m_CurBackground); }
    }

    protected virtual void Awake()
    {
        m_Instance = this;
        Apply();
    }

    /// <summary>
    /// Shows the background with this id; an unknown id shows the default one.
    /// </summary>
    public static void SetBackground(string id)
    {
        m_CurBackground = System.Array.IndexOf(SystemDefaultConfig.backgrounds, id) >= 0 ? id : SystemDefaultConfig.defaultBackground;
        Apply();
    }

    /// <summary>
    /// Background id to its name in the interface language; an unknown id comes back unchanged.
    /// </summary>
    public static string TranslateName2Text(string id)
    {
        int index = System.Array.IndexOf(SystemDefaultConfig.backgrounds, id);
        return index >= 0 ? SystemDefaultConfig.backgroundsName[index] : id;
    }

    /// <summary>
    /// Name in the interface language to the background id; an unknown text comes back unchanged.
    /// </summary>
    public static string TranslateText2Name(string text)
    {
        int index = System.Array.IndexOf(SystemDefaultConfig.backgroundsName, text);
        return index >= 0 ? SystemDefaultConfig.backgrounds[index] : text;
    }

    /// <summary>
    /// Switches the environment light without changing the user's choice in the player.
    /// </summary>
    public static void SetLightStatus(bool on)
    {
        m_LightOn = on;
        Apply();
    }

    /// <summary>
    /// The user's light choice in the player: kept, and applied now.
    /// </summary>
    public static void SetLightSystemStatus(bool on)
    {
        m_LightSystemStatus = on;
        SetLightStatus(on);
    }

    /// <summary>
    /// Applies the user's light choice again (on entering the player).
    /// </summary>
    public static void SetLightFollowSystemStatus()
    {
        SetLightStatus(m_LightSystemStatus);
    }

    private static void Apply()
    {
        if (m_Instance == null)
        {
            return;
        }
        Transform root = m_Instance.backgroundRoot != null ? m_Instance.backgroundRoot : m_Instance.transform;
        foreach (string id in SystemDefaultConfig.backgrounds)
        {
            Transform background = root.Find(id);
            if (background != null)
            {
                background.gameObject.SetActive(id == m_CurBackground);
            }
        }
        GameObject light = m_Instance.lightObject;
        if (light == null)
        {
            Transform lightTrans = root.Find("Light");
            light = lightTrans != null ? lightTrans.gameObject : null;
        }
        if (light != null)
        {
            light.SetActive(m_LightOn);
        }
    }
}
