/*
 * Scrolls the child Text sideways inside this RectTransform whenever the text is wider than it,
 * moving by a fixed step each frame and jumping back to the start after a gap. The container width
 * is read once in Awake, and the text's resting position is taken on enable and put back on
 * disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextRolling : MonoBehaviour
{
    public bool reset = false;
    public float speed = 0.8f;

    public float cutOffLength = 30f;
    public Color selectedColor = Color.red;

    private Vector3 defaultPos = Vector3.zero;
    private RectTransform buttonMaskRect;
    private RectTransform textRect;

    private float buttonWidth;
    private float position = 0f;

    private Text context = null;
    private float m_PrevTextWidth;

    void Awake()
    {
        context = GetComponentInChildren<Text>(true);
        textRect = context.rectTransform;
        buttonMaskRect = this.GetComponent<RectTransform>();
        buttonWidth = buttonMaskRect.rect.width;
    }

    void OnEnable()
    {
        defaultPos = textRect.localPosition;
    }

    void OnDisable()
    {
        textRect.localPosition = defaultPos;
        enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        float textWidth = textRect.rect.width;
        // With reset on, a change in text width snaps the text back to its resting position so a
        // new string starts from its first character.
        if (reset && Mathf.Abs(m_PrevTextWidth - textWidth) > float.Epsilon)
        {
            textRect.localPosition = defaultPos;
            m_PrevTextWidth = textWidth;
        }
        float diff = textWidth - buttonWidth > 0 ? textWidth - buttonWidth : 0f;
        if (diff > 0f)
        {
            diff = diff + cutOffLength;
            // Example: text 200 wide, container 150 and cutOffLength 30 give a limit of 80, so
            // position grows by 0.8 each frame until the next step would reach 80, then restarts
            // at 0.
            position = position + speed < diff ? position + speed : 0f;
            Vector3 orgPos = textRect.localPosition;
            textRect.localPosition = new Vector3(-position, orgPos.y, orgPos.z);
        }
    }
}
