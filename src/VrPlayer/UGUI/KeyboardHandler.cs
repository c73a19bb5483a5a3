/*
 * On-screen keyboard that appends to a non-interactive InputField. Awake pairs each single-letter
 * key with its label Text and with a fixed symbol, and starts in lower case. The isUpper and
 * isSymbol flags drive ClickKey, the key labels, and which stacked child of caps and sym sits in
 * front; ToggleCase and ToggleSymbol keep all three in step. Backspace repeats on a 0.1 second
 * timer while held, and Go passes the finished text to endInputEvent.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.UI;
    using VrPlayer.Input;
    using VrPlayer.Browser;
using System.Collections.Generic;

    public class KeyboardHandler : MonoBehaviour
    {
        public Transform caps;
        public Transform sym;

        public EndInputEvent endInputEvent;
        /// <summary>
        /// Maps each upper-case letter key to the symbol it types in symbol mode.
        /// </summary>
        private Dictionary<char, char> letterSymMap = new Dictionary<char, char>();
        /// <summary>
        /// Maps each upper-case letter to the Text label of its key.
        /// </summary>
        private Dictionary<char, Text> letterTextMap = new Dictionary<char, Text>();

        private bool isUpper = true;

        private InputField input;
        private bool isSymbol;

        private Transform upperBtn;
        private Transform lowerBtn;
        private Transform underlineBtn;

        private Transform charBtn;
        private Transform symBtn;

        /// <summary>
        /// Adding a letter twice throws, so this must run only once per dictionary.
        /// </summary>
        void CreateLetterSymMap(ref Dictionary<char, char> map)
        {
            if (map != null)
            {
                map.Add('Q', '+');
                map.Add('W', '=');
                map.Add('E', '%');
                map.Add('R', '-');
                map.Add('T', '|');
                map.Add('Y', '<');
                map.Add('U', '>');
                map.Add('I', '{');
                map.Add('O', '}');
                map.Add('P', '\\');

                map.Add('A', '[');
                map.Add('S', ']');
                map.Add('D', '!');
                map.Add('F', '?');
                map.Add('G', '#');
                map.Add('H', '$');
                map.Add('J', '/');
                map.Add('K', '^');
                map.Add('L', '&');

                map.Add('Z', ':');
                map.Add('X', '(');
                map.Add('C', ')');
                map.Add('V', '`');
                map.Add('B', '~');
                map.Add('N', '\'');
                map.Add('M', '"');
            }
        }

        void CreateLetterTextComponentMap(ref Dictionary<char, Text> map)
        {
            List<Text> txtComponents = new List<Text>();
            GetComponentsInChildren<Text>(true, txtComponents);
            Transform labelParent = null;
            Transform parentTrans = null;
            string nameStr = string.Empty;

            if (map != null)
            {
                foreach (var item in txtComponents)
                {
                    // A label counts only when its grandparent object has a single-letter name; a
                    // label two levels under an object named "q" is stored under 'Q', and later
                    // duplicates are ignored.
                    labelParent = item.transform.parent;
                    parentTrans = labelParent.parent;
                    nameStr = parentTrans.name;
                    if (!string.IsNullOrEmpty(nameStr) && nameStr.Length == 1 && char.IsLetter(nameStr[0]))
                    {
                        if (!map.ContainsKey(char.ToUpper(nameStr[0])))
                        {
                            map.Add(char.ToUpper(nameStr[0]), item);
                        }
                    }
                }
            }
        }

        void SwitchLetterUpper(bool isUpper)
        {
            List<char> keys = new List<char>(letterTextMap.Keys);
            foreach (var item in keys)
            {
                if (isUpper)
                {
                    letterTextMap[item].text = char.ToUpper(item).ToString();
                }
                else
                {
                    letterTextMap[item].text = char.ToLower(item).ToString();
                }
            }
        }
        /// <summary>
        /// In symbol mode every key shows its mapped symbol, which needs each label key to exist in
        /// letterSymMap; leaving symbol mode restores the current case.
        /// </summary>
        void SwitchToSymbol(bool isSym)
        {
            List<char> keys = new List<char>(letterTextMap.Keys);
            foreach (var item in keys)
            {
                if (isSym)
                {
                    letterTextMap[item].text = letterSymMap[item].ToString();
                }
                else
                {
                    if(!isUpper)
                    {
                        letterTextMap[item].text = char.ToLower(item).ToString();
                    }
                    else
                    {
                        letterTextMap[item].text = char.ToUpper(item).ToString();
                    }

                }
            }
        }

        void Awake()
        {
            input = GetComponentInChildren<InputField>();
            CreateLetterSymMap(ref letterSymMap);
            CreateLetterTextComponentMap(ref letterTextMap);

            // Starts in lower case; the flag is set right after the labels so the two agree.
            SwitchLetterUpper(false);
            isUpper = false;

            upperBtn = caps.Find("Upper");
            lowerBtn = caps.Find("Lower");
            underlineBtn = caps.Find("UnderLine");

            charBtn = sym.Find("Char");
            symBtn = sym.Find("Symbol");

            // The field is non-interactive, so its text changes only through these key methods.
            input.interactable = false;
        }

        /// <summary>
        /// Letters follow the mode: 'q' types '+' in symbol mode, 'Q' in upper case and 'q' in
        /// lower case. Other single characters and multi-character strings are appended unchanged.
        /// </summary>
        public void ClickKey(string character)
        {
            if (character.Length == 1)
            {
                char keyChar = character[0];
                if (char.IsLetter(keyChar))
                {
                    if (isSymbol)
                    {
                        input.text += letterSymMap[char.ToUpper(keyChar)];
                    }
                    else
                    {
                        if(isUpper)
                        {
                            input.text += character.ToUpper();
                        }
                        else
                        {
                            input.text += character.ToLower();
                        }
                    }
                }
                else
                {
                    input.text += character;
                }
            }
            else
            {
                input.text += character;
            }

        }

        /// <summary>
        /// Removes the last character, or, when the field is empty, sends a backspace to the
        /// browser instead.
        /// </summary>
        public void Backspace()
        {
            if (input.text.Length > 0)
            {
                input.text = input.text.Substring(0, input.text.Length - 1);
            }
            else
            {
                BrowserBase.instance.Browser_SendBackspace();
            }
        }

        // used by continuous button event
        bool BSPressed = false;
        /// <summary>
        /// BSPressed marks a held backspace; oldBSPressed records that the first deletion of this
        /// press has already happened.
        /// </summary>
        bool oldBSPressed = false;

        /// <summary>
        /// Timer period in seconds, and the number of ticks to skip between repeated deletions.
        /// </summary>
        const int Wait_Max_Cycle = 2;
        const float PerCycle = 0.1f;
        int waitTimes = 0;

        // 按键按下
        public void BackspacePressed()
        {
            BSPressed = true;
            oldBSPressed = false;
            waitTimes = 0;
        }
        // 按键松开
        public void BackspaceReleased()
        {
            BSPressed = false;
            oldBSPressed = false;
            waitTimes = 0;
        }

        void OnEnable()
        {
            BSPressed = false;
            oldBSPressed = false;
            InvokeRepeating("BackspaceProcces", 0, PerCycle);
        }

        void OnDisable()
        {
            CancelInvoke("BackspaceProcces");
        }

        /// <summary>
        /// Trace: the first tick after a press deletes once; ticks two and three raise waitTimes to
        /// 2; tick four finds 2 &gt;= 2, deletes and resets. A held key therefore deletes every 0.3
        /// seconds after the first deletion.
        /// </summary>
        private void BackspaceProcces()
        {
            if (BSPressed)
            {
                if (!oldBSPressed)
                {
                    Backspace();
                    oldBSPressed = BSPressed;
                }
                // 如果启动连续按下， 就等待一段时间再进行删除，不然会造成删除过多的问题
                else
                {
                    if (waitTimes++ >= Wait_Max_Cycle)
                    {
                        Backspace();
                        waitTimes = 0;
                    }
                }
            }
        }

        /// <summary>
        /// In symbol mode this key acts as the underline key and types "_". Otherwise it flips
        /// case, brings the matching child of caps to the front as last sibling, and relabels the
        /// letters.
        /// </summary>
        public void ToggleCase()
        {
            if (isSymbol)
            {
                input.text += "_";
            }
            else
            {
                isUpper = !isUpper;
                if (isUpper)
                {
                    upperBtn.SetAsLastSibling();
					charBtn.SetAsLastSibling ();
                }
                else
                {
                    lowerBtn.SetAsLastSibling();
                }
                SwitchLetterUpper(isUpper);
            }
        }

        /// <summary>
        /// Symbol mode brings the symbol and underline children to the front; leaving it brings the
        /// character child forward, then the child for the current case.
        /// </summary>
        public void ToggleSymbol()
        {
            isSymbol = !isSymbol;
            SwitchToSymbol(isSymbol);
            if (isSymbol)
            {
                symBtn.SetAsLastSibling();
                underlineBtn.SetAsLastSibling();
            }
            else
            {
                charBtn.SetAsLastSibling();
                if (isUpper)
                {
                    upperBtn.SetAsLastSibling();
                }
                else
                {
                    lowerBtn.SetAsLastSibling();
                }
            }
        }

        public void Clear()
        {
            input.text = string.Empty;
        }

        /// <summary>
        /// Passes the text only when a handler is attached, and does not clear the field.
        /// </summary>
        public void Go()
        {
            if (endInputEvent != null)
            {
                endInputEvent(input.text);
            }
        }
    }
}
