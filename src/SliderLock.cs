/*
 * Drives a Scrollbar as an on/off lock toggle. A pointer click flips the selected state, recolors
 * the background Image and sends the new state to listeners through sliderEvent. While the
 * component is enabled, SliderRoutine runs every 0.025 s and moves the scrollbar value by 0.1 per
 * tick, toward 1 when goUp is true and toward 0 otherwise, so a click animates the bar over about
 * ten ticks, while SliderEnable jumps it straight to the end. OnEnable takes its starting state
 * from the current scrollbar value. sliderVaild only gates clicks; Enable and Disable also recolor
 * the handle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/**

	进度条的锁定按钮组件，点击切换进度条的锁定和释放

*/
class SliderLock : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// True when locked; goUp is set to the same value on every state change, and GetSliderStatus
    /// reports it.
    /// </summary>
    private bool selected;
    public bool sliderVaild = true;

    private Scrollbar _slider;
    private Scrollbar slider
    {
        get
        {
            if (_slider == null)
            {
                _slider = GetComponent<Scrollbar>();
            }

            return _slider;
        }
    }

    private Image _backgroud;
    private Image backgroud
    {
        get
        {
            if (_backgroud == null)
            {
                _backgroud = GetComponent<Image>();
            }

            return _backgroud;
        }
    }

    public Color selectedColor = new Color(200 / 255f, 200 / 255f, 255.0f / 255, 1);
    public Color disableColor = new Color(200 / 255f, 200 / 255f, 200 / 255f, 128 / 255f);
    private Graphic _handle;
    private Graphic handle
    {
        get
        {
            if(_handle==null)
            {
                // The handle is the Scrollbar's targetGraphic, cached on first access; if there is
                // no target graphic this stays null and is looked up again on each access.
                _handle = slider.targetGraphic;
            }

            return _handle;
        }
    }
    public Color handleDisableColor = new Color(214 / 255f, 214 / 255f, 214 / 255f, 214 / 255f);

    public SliderEvent sliderEvent=new SliderEvent();

    bool goUp;

    public class SliderEvent : UnityEngine.Events.UnityEvent<bool>
    {
    }

    public void RegisterBothHandsEvent(UnityEngine.Events.UnityAction<bool> callback)
    {
        sliderEvent.AddListener(callback);
    }

    public void Enable()
    {
        sliderVaild = true;
        handle.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    public void Disable()
    {
        sliderVaild = false;
        handle.color = handleDisableColor;
    }

    public void RemoveEvent(UnityEngine.Events.UnityAction<bool> callback)
    {
        sliderEvent.RemoveListener(callback);
    }

    public bool GetSliderStatus()
    {
        return this.selected;
    }

    void Start()
    {

    }

    /// <summary>
    /// When run is true the value is left for SliderRoutine to animate; when false (the
    /// SliderEnable path) it snaps to the end at once.
    /// </summary>
    private void SetEnable(bool run)
    {
        goUp = true;
        if (!run)
            slider.value = 1;

        selected = true;

        backgroud.color = selectedColor;
    }

    private void SetDisable(bool run)
    {
        goUp = false;
        if (!run)
            slider.value = 0;

        selected = false;

        backgroud.color = Color.white;
    }

    /// <summary>
    /// Sets the state from code: it acts only when the state actually changes, snaps without
    /// animation and, unlike a click, raises no sliderEvent.
    /// </summary>
    public void SliderEnable(bool enable)
    {
        if(enable)
        {
            if(!selected)
                SetEnable(false);
        }
        else
        {
            if(selected)
                SetDisable(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!sliderVaild)
        {
            return;
        }

        if (selected)
        {
            SetDisable(true);
        }
        else
        {
            SetEnable(true);
        }
        // Listeners receive the state after the toggle, so clicking an unlocked slider sends true.
        sliderEvent?.Invoke(selected);
    }

    void OnEnable()
    {

        // Any nonzero value, such as 0.3, counts as locked, so goUp becomes true and the routine
        // drives the value on to 1; only exactly 0 means unlocked.
        if (Mathf.Abs(slider.value) <= float.Epsilon)
        {
            selected = false;
            backgroud.color = Color.white;
        }
        else
        {
            selected = true;
            backgroud.color = selectedColor;
        }
        goUp = selected;

        // The method is named by string, so a rename must update this call and the CancelInvoke in
        // OnDisable.
        InvokeRepeating("SliderRoutine", 0, 0.025f);
    }

    void OnDisable()
    {
        CancelInvoke("SliderRoutine");
    }

    void SliderRoutine()
    {
        float currentValue = slider.value;
        // Clamp01 keeps the value in [0,1]; at an end the step still runs but leaves the value
        // unchanged, e.g. 0.95 + 0.1 becomes 1.
        if (goUp&&currentValue <= 1)
        {
            slider.value = Mathf.Clamp01(currentValue + 0.1f);
        }
        if (!goUp && currentValue >= 0)
        {
            slider.value = Mathf.Clamp01(currentValue - 0.1f);
        }
    }
}
