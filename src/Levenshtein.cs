/*
 * Turns joystick presses into words. Each key press adds a group of letters, and the n-gram
 * predictor turns the list of groups into candidate words shown on the buttons. While candidates
 * exist, left and right move the highlight and confirm replaces the typed characters with the
 * chosen word. When no candidate remains, confirm starts a correction mode that steps through the
 * typed characters one at a time, offering each group's letters in lower and upper case.
 * m_WordCorrect selects the mode, and SmartMethodInput.WordInputEnd is called whenever a word is
 * finished or fully erased.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using VrPlayer.WordPrediction;
using VrPlayer.Input;

public class Levenshtein : MonoBehaviour
{
    public TextFieldBehaviour inputText;
    public NGramGenerator NGramHandler;
    public UnityEngine.UI.Text[] buttonLabels;
    private SmartMethodInput m_SmiHandler;
    /// <summary>
    /// Candidates for the current groups. The previous list is pushed onto m_PredictionCollections
    /// before each new key press so that backspace can restore it.
    /// </summary>
    private List<string> predictionList;
    private bool m_WordCorrect;
    private List<string> m_AlphabetList;
    private PredictWordDisplay m_PredictDisplay;
    /// <summary>
    /// One entry per key pressed in the current word, each holding the letters that key stands for.
    /// Correction mode consumes it from the front.
    /// </summary>
    private List<string> inputCollection = new List<string>();
    private Stack<List<string>> m_PredictionCollections = new Stack<List<string>>();
    /// <summary>
    /// Characters typed without a matching prediction, which are underlined in the text. In
    /// correction mode it holds the letter just chosen followed by the characters still to correct.
    /// </summary>
    private string m_CacheAlphaChars = string.Empty;

    void Awake()
    {
        m_SmiHandler = GetComponentInParent<SmartMethodInput>();
    }

    void OnEnable()
    {
        if (m_SmiHandler != null)
        {
            m_SmiHandler.m_SmiWordEvent.AddListener(WordInputHandler);
        }
    }

    void OnDisable()
    {
        if (m_SmiHandler != null)
        {
            m_SmiHandler.m_SmiWordEvent.RemoveListener(WordInputHandler);
        }
    }

    void WordInputHandler(SmiKeyType type, KeyboardCode code)
    {
        if (!m_WordCorrect)
        {
            switch (type)
            {
                case SmiKeyType.Key_Charater:
                    // The key code indexes JoystickGolbal.characters, so it must be a valid index
                    // into that array.
                    inputCollection.Add(JoystickGolbal.characters[(int)code]);

                    if (predictionList != null && predictionList.Count > 0)
                    {
                        m_PredictionCollections.Push(new List<string>(predictionList));
                    }
                    predictionList = NGramHandler.WritePredictionList(inputCollection);

                    if (predictionList != null && predictionList.Count != 0)
                    {
                        m_PredictDisplay = new PredictWordDisplay(predictionList, buttonLabels, inputText);
                        m_CacheAlphaChars = this.m_PredictDisplay.UpdateInputText(type, inputCollection.Count);
                    }
                    else
                    {
                        // With no candidates, the first letter of the newest group is typed
                        // directly and added to the underlined run; for example, the group "abc"
                        // appends "a". The display of earlier candidates is dropped with them.
                        this.ClearPredictField();
                        this.m_PredictDisplay = null;
                        if (inputCollection.Count > 0)
                        {
                            string curAlphaChars = inputCollection[inputCollection.Count - 1][0].ToString();
                            inputText.AppendWord(curAlphaChars);

                            m_CacheAlphaChars += curAlphaChars;
                            inputText.DrawUnderline(inputText.text, this.m_CacheAlphaChars);
                        }
                    }
                    break;

                case SmiKeyType.Key_BackSpace:
                    // Backspace drops the newest group and restores the candidate list saved
                    // before it. That list goes back to the predictor through SetPredictionList,
                    // candidates are recomputed from the remaining groups, and one character is
                    // erased.
                    this.ClearPredictAndInputField();

                    if (inputCollection != null && inputCollection.Count > 0)
                    {
                        inputCollection.RemoveAt(inputCollection.Count - 1);
                        if (m_PredictionCollections != null && m_PredictionCollections.Count > 0)
                        {
                            this.predictionList = m_PredictionCollections.Pop();

                        }
                        this.NGramHandler.SetPredictionList(predictionList);
                        this.predictionList = this.NGramHandler.WritePredictionList(this.inputCollection);

                        this.m_PredictDisplay = this.predictionList.Count > 0 ? new PredictWordDisplay(this.predictionList, buttonLabels, inputText) : null;
                        inputText.Backspace(1);
                        this.m_CacheAlphaChars = this.m_PredictDisplay != null ? this.m_PredictDisplay.UpdateInputText(type, inputCollection.Count) : this.m_CacheAlphaChars.Substring(0, inputCollection.Count);
                        // Erasing the last group ends the word and clears the labels and the
                        // underline.
                        if (inputCollection.Count == 0)
                        {
                            this.m_SmiHandler.WordInputEnd();
                            this.ClearPredictAndInputField();
                        }
                    }
                    break;

                case SmiKeyType.Key_Confirm:
                    // With no candidates, correction mode starts with the first typed group, and
                    // that group is removed from the queue as soon as its letters are on the
                    // buttons.
                    if (predictionList == null || predictionList.Count == 0)
                    {
                        this.m_WordCorrect = inputCollection != null && inputCollection.Count > 0;

                        this.m_PredictionCollections.Clear();
                        if (inputCollection != null && inputCollection.Count > 0)
                        {
                            this.m_AlphabetList = AlphabetDisplay(inputCollection[0], 0);
                            this.m_PredictDisplay = new PredictWordDisplay(this.m_AlphabetList, buttonLabels, inputText);
                            inputCollection.RemoveAt(0);
                        }
                    }
                    else if (inputCollection != null && inputCollection.Count != 0)
                    {
                        // Removes one character per key pressed, appends the highlighted
                        // candidate, then resets all word state.
                        inputText.Backspace(inputCollection.Count);
                        inputText.AppendWord(m_PredictDisplay.lightText);

                        this.m_CacheAlphaChars = string.Empty;
                        inputCollection.Clear();
                        predictionList = null;
                        this.m_PredictionCollections.Clear();
                        this.ClearPredictAndInputField();
                        inputText.ClearUnderline();
                        this.m_SmiHandler.WordInputEnd();
                    }
                    break;

                case SmiKeyType.Key_Left:
                    if (this.m_PredictDisplay != null)
                    {
                        this.m_PredictDisplay.ShiftLeft();
                        this.m_CacheAlphaChars = this.m_PredictDisplay.UpdateInputText(type, inputCollection.Count);
                    }
                    break;

                case SmiKeyType.Key_Right:
                    if (this.m_PredictDisplay != null)
                    {
                        this.m_PredictDisplay.ShiftRight();
                        this.m_CacheAlphaChars = this.m_PredictDisplay.UpdateInputText(type, inputCollection.Count);
                    }
                    break;

                default:
                    break;
            }
        }
        else
        {
            // Correction mode handles only left, right and confirm; other keys do nothing until
            // every typed character has been reviewed.
            switch (type)
            {
                case SmiKeyType.Key_Left:
                    this.m_PredictDisplay.ShiftLeft();
                    break;
                case SmiKeyType.Key_Right:
                    this.m_PredictDisplay.ShiftRight();
                    break;
                case SmiKeyType.Key_Confirm:
                    // The cache shrinks by one character per confirm. With "xyz" typed, entering
                    // the mode leaves 2 groups. The first confirm gives a prefix of 3-2=1 and a
                    // cache of the chosen letter plus "yz". The second gives 3-1=2 and the chosen
                    // letter plus "z", and the third gives 2-0=2 and only the chosen letter.
                    // Substring(1) then underlines the letters still to correct.
                    int prefixCharsLen = this.m_CacheAlphaChars.Length - inputCollection.Count;
                    this.m_CacheAlphaChars = this.m_PredictDisplay.lightText + this.m_CacheAlphaChars.Substring(prefixCharsLen);
                    inputText.ReplaceAtEnd(this.m_CacheAlphaChars);
                    if (this.m_CacheAlphaChars.Length > 0)
                    {
                        inputText.DrawUnderline(inputText.text, this.m_CacheAlphaChars.Substring(1));
                    }
                    else
                    {
                        inputText.ClearUnderline();
                    }

                    if (inputCollection != null && inputCollection.Count > 0)
                    {
                        this.m_AlphabetList = AlphabetDisplay(inputCollection[0], 0);
                        this.m_PredictDisplay = new PredictWordDisplay(this.m_AlphabetList, buttonLabels, inputText);
                        inputCollection.RemoveAt(0);
                    }
                    else
                    {
                        // Once every group has been reviewed, correction mode ends and the word is
                        // finished.
                        this.m_WordCorrect = false;
                        this.m_CacheAlphaChars = string.Empty;
                        this.ClearPredictField();
                        this.m_SmiHandler.WordInputEnd();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Lists each character of the group followed by its upper-case form, so "abc" gives a, A, b,
    /// B, c, C; null or empty input gives an empty list.
    /// </summary>
    private List<string> AlphabetDisplay(string context, int pos)
    {
        List<string> predictCollection = new List<string>();
        char[] chars = null;
        if (context != null && context.Length > 0)
        {
            chars = context.ToCharArray();
            foreach (char ch in chars)
            {
                predictCollection.Add(ch.ToString());
                predictCollection.Add(char.ToUpper(ch).ToString());
            }
        }
        return predictCollection;
    }

    private void ClearPredictAndInputField()
    {
        this.ClearPredictField();
        this.inputText.ClearUnderline();
    }

    private void ClearPredictField()
    {
        for (int i = 0; i < buttonLabels.Length; i++)
        {
            buttonLabels[i].text = string.Empty;
        }
    }
}
