/*
 * Handles the joystick keyboard's non-letter keys: digits, space, backspace and a symbol picker. A
 * symbol key fills the button labels with one character each from that row of
 * JoystickGolbal.symbols. Left and right then move the highlight, and confirm appends the
 * highlighted symbol. Confirm with no picker open hands the joystick back to normal menu mode
 * through ControllerMenuManager.
 */
using UnityEngine;
using System.Collections.Generic;
using VrPlayer.WordPrediction;
using VrPlayer.Input;

public class CharaterInputHandler : MonoBehaviour
{
    public TextFieldBehaviour inputText;
    public UnityEngine.UI.Text[] buttonLabels;
    private PredictWordDisplay symbolDisplay;
    private SmartMethodInput m_SmiHandler;
    private ControllerMenuManager controllerManager;

    void Awake()
    {
        m_SmiHandler = GetComponentInParent<SmartMethodInput>();
        controllerManager = GetComponentInParent<ControllerMenuManager>();
    }

    void OnEnable()
    {
        // Subscribes only while enabled, and only when a SmartMethodInput was found among the
        // parents in Awake.
        if (m_SmiHandler != null)
        {
            m_SmiHandler.m_SmiCharaterEvent.AddListener(InputHandler);
        }
    }

    void OnDisable()
    {
        if (m_SmiHandler != null)
        {
            m_SmiHandler.m_SmiCharaterEvent.RemoveListener(InputHandler);
        }
    }

    private void UpdatePredicationContexts(List<string> display)
    {
        // Fills labels up to the shorter of the two lengths; labels beyond the list keep their old
        // text.
        for (int i = 0; i < display.Count && i < buttonLabels.Length; i++)
        {
            buttonLabels[i].text = display[i];
        }
    }

    void InputHandler(SmiKeyType type, KeyboardCode code)
    {
        switch (type)
        {
            case SmiKeyType.Key_Digit:
                // Codes 0 to 8 map to digits 1 to 9, so code 4 appends "5"; any other code appends
                // "0".
                if (code >= KeyboardCode.KEY_1 && code <= KeyboardCode.KEY_9)
                {
                    inputText.AppendWord(((int)code + 1).ToString());
                }
                else
                {
                    inputText.AppendWord("0");
                }
                break;

            case SmiKeyType.Key_BlankSpace:
                inputText.AppendWord(" ");
                break;

            case SmiKeyType.Key_BackSpace:
                inputText.Backspace(1);
                break;

            case SmiKeyType.Key_Symbol:
                if (code >= KeyboardCode.KEY_1 && code <= KeyboardCode.KEY_9)
                {
                    string curLineSymbols = JoystickGolbal.symbols[(int)code];
                    List<string> displayList = new List<string>();
                    for (int i = 0; i < curLineSymbols.Length; i++)
                    {
                        displayList.Add(curLineSymbols.Substring(i, 1));
                    }
                    // Each symbol key press starts a new picker, replacing any picker that was
                    // already open.
                    this.symbolDisplay = new PredictWordDisplay(displayList, buttonLabels, inputText);
                    this.symbolDisplay.UpdateInputText(type, 1);
                }
                break;

            case SmiKeyType.Key_Left:
                // Left is ignored unless a symbol picker is open; the same holds for Right below.
                if (this.symbolDisplay != null)
                {
                    this.symbolDisplay.ShiftLeft();
                    this.symbolDisplay.UpdateInputText(type, 1);
                }
                break;

            case SmiKeyType.Key_Right:
                if (this.symbolDisplay != null)
                {
                    this.symbolDisplay.ShiftRight();
                    this.symbolDisplay.UpdateInputText(type, 1);
                }
                break;

            case SmiKeyType.Key_Confirm:
                if (this.symbolDisplay != null)
                {
                    // Clears the labels, appends the highlighted symbol and drops the picker, so
                    // the next confirm leaves input mode.
                    this.symbolDisplay.ClearPrediction();
                    this.inputText.AppendWord(this.symbolDisplay.lightText);
                    this.symbolDisplay = null;
                }
                else
                {
                    controllerManager.JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
                }
                break;
            default:
                break;
        }
    }
}
