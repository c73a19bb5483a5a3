// Tests of the input: the world keyboard, the nine-key keyboard with word prediction on a controller, the suggestion
// row, the controllers' events and pointers, the click sound and the haptic pulses.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRTK;
using VrPlayer.Example;
using VrPlayer.Input;
using VrPlayer.Output;
using VrPlayer.PlayController;
using VrPlayer.WordPrediction;
using Xunit;

namespace VrPlayer.Tests
{
    public class InputTests : TestScene
    {
        private readonly List<string> m_Typed = new List<string>();
        private string m_Ended;

        // A later start (the database exists): the main menu is on top and the input method manager is on.
        public InputTests() : base(false)
        {
            LaterStart();
            Build();
            Frames(10);
        }

        // Opens the keyboard as the address fields do (nineKeys: on a Vive whose user picked them in the settings); the
        // callbacks record what they get.
        private void Open(string text, bool nineKeys = false)
        {
            if (nineKeys)
            {
                ViveNineKeys();
            }
            InputMethodManager.m_Instance.RegisterInputCb((context, old) => m_Typed.Add(context + "|" + old), context => m_Ended = context, text);
            Frames(2);
        }

        private static Transform WorldKey(string name)
        {
            return SceneBuilder.WorldKeyboard.transform.Find("Keys/" + name);
        }

        private static void Keys(params string[] names)
        {
            foreach (string name in names)
            {
                Click(WorldKey(name).gameObject);
            }
        }

        private static string WorldText
        {
            get { return SceneBuilder.WorldKeyboard.GetComponentInChildren<InputField>(true).text; }
        }

        private static VRTK_ControllerEvents Events(GameObject device)
        {
            return device.GetComponent<VRTK_ControllerEvents>();
        }

        private static ControllerInteractionEventArgs Axis(float x, float y)
        {
            return new ControllerInteractionEventArgs { touchpadAxis = new Vector2(x, y), buttonPressure = 1f };
        }

        // A touch, press and release of the left touchpad at the key's place; held: seconds between press and release.
        private static void Pad(KeyboardCode key, float held = 0f)
        {
            Vector2 at = key == KeyboardCode.KEY_UP ? new Vector2(0f, 0.9f) : key == KeyboardCode.KEY_DOWN ? new Vector2(0f, -0.9f)
                : key == KeyboardCode.KEY_LEFT ? new Vector2(-0.9f, 0f) : key == KeyboardCode.KEY_RIGHT ? new Vector2(0.9f, 0f)
                : new Vector2(((int)key % 3 - 1) * 0.5f, (1 - (int)key / 3) * 0.5f);
            VRTK_ControllerEvents pad = Events(SceneBuilder.LeftController);
            pad.OnTouchpadTouchStart(Axis(at.x, at.y));
            pad.OnTouchpadPressed(Axis(at.x, at.y));
            Frames(Mathf.CeilToInt(held / 0.1f) + 1, 0.1f);
            pad.OnTouchpadReleased(Axis(at.x, at.y));
            pad.OnTouchpadTouchEnd(Axis(at.x, at.y));
        }

        private static TextFieldBehaviour HandField
        {
            get { return SceneBuilder.LeftKeyboard.GetComponentInChildren<TextFieldBehaviour>(true); }
        }

        private static string Labels(GameObject row)
        {
            return string.Join(",", System.Array.ConvertAll(row.GetComponentsInChildren<Text>(true), t => t.text));
        }

        private static string Underline
        {
            get { return HandField.transform.Find("Text/Underline").GetComponent<Text>().text; }
        }

        [Fact]
        public void WorldKeyboardTypesCaseSymbolsAndEndsTheInput()
        {
            Open("ab");
            Assert.True(SceneBuilder.WorldKeyboard.activeInHierarchy);
            Keys("H", "I", "Caps", "W", "Sym", "Q", "Caps", "Sym", "Caps", "O", "1", "Space", ".com");
            Assert.Equal("abhiW+_o1 .com", WorldText);
            Assert.Equal(new[] { "ab|2", "abh|2", "abhi|3", "abhiW|4" }, m_Typed.GetRange(0, 4));
            Assert.Equal("q", WorldKey("Q/Background/Text").GetComponent<Text>().text);
            Assert.Equal("Lower", WorldKey("Caps").GetChild(WorldKey("Caps").childCount - 1).name);

            // Backspace deletes at once, then once every third tick (0.1 s) while held.
            Send(WorldKey("Backspace").gameObject, ExecuteEvents.pointerDownHandler);
            Frames(7, 0.1f);
            Send(WorldKey("Backspace").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(5, 0.1f);
            Assert.Equal("abhiW+_o1 .", WorldText);
            Keys("Go");
            Assert.Equal("abhiW+_o1 .", m_Ended);
            Keys("Clear");
            Assert.Equal("|11", m_Typed[m_Typed.Count - 1]);
            // On an empty field backspace goes to the page's edit field.
            int deleted = com.alnelix.vrbrowser.WebView.Last.deletedCount;
            Send(WorldKey("Backspace").gameObject, ExecuteEvents.pointerDownHandler);
            Frames(1, 0.1f);
            Send(WorldKey("Backspace").gameObject, ExecuteEvents.pointerUpHandler);
            Assert.Equal(deleted + 1, com.alnelix.vrbrowser.WebView.Last.deletedCount);
        }

        [Fact]
        public void NineKeysPredictWordsScrollAndConfirmIntoTheHandsField()
        {
            Open("", true);
            Assert.True(SceneBuilder.LeftKeyboard.activeInHierarchy);
            Assert.False(SceneBuilder.LeftController.transform.Find("ControllerTooltips").gameObject.activeSelf);
            GameObject predict = SceneBuilder.LeftKeyboard.transform.Find("Predict").gameObject;
            Pad(KeyboardCode.KEY_4);
            Assert.Equal("i", HandField.text);
            Pad(KeyboardCode.KEY_3);
            Assert.Equal("get,if,he,her,help", Labels(predict));
            Assert.Equal("he", HandField.text);
            Assert.Equal("__", Underline);
            Pad(KeyboardCode.KEY_RIGHT);
            Assert.Equal("if,he,her,help,here", Labels(predict));
            Events(SceneBuilder.LeftController).OnTriggerPressed(Axis(0, 0));
            Assert.Equal("her", HandField.text);
            Assert.Equal(",,,,", Labels(predict));
            Assert.Equal("", Underline);
            Pad(KeyboardCode.KEY_DOWN);
            // Holding down twice steps to the digits.
            Pad(KeyboardCode.KEY_DOWN, 0.7f);
            Pad(KeyboardCode.KEY_DOWN, 0.7f);
            Assert.Equal("4", SceneBuilder.LeftKeyboard.transform.Find("Keys/KEY_4/Text").GetComponent<Text>().text);
            Pad(KeyboardCode.KEY_5);
            Pad(KeyboardCode.KEY_DOWN);
            Assert.Equal("her 50", HandField.text);
            Assert.Equal("her 50|5", m_Typed[m_Typed.Count - 1]);
        }

        [Fact]
        public void FewPredictionsScrollToTheirFirstAndLastWords()
        {
            Open("", true);
            GameObject predict = SceneBuilder.LeftKeyboard.transform.Find("Predict").gameObject;
            SceneBuilder.LeftController.transform.position = new Vector3(-0.3f, 1f, 0.4f);
            // Three words in five places: right brings the last one to the middle; the underline stays on the text's line.
            Pad(KeyboardCode.KEY_6);
            Pad(KeyboardCode.KEY_9);
            Assert.Equal(",own,my,myself,", Labels(predict));
            Pad(KeyboardCode.KEY_RIGHT);
            Assert.Equal(",my,myself,,", Labels(predict));
            Assert.Equal(0f, HandField.transform.Find("Text/Underline").localPosition.y);
            Events(SceneBuilder.LeftController).OnTriggerPressed(Axis(0, 0));
            Pad(KeyboardCode.KEY_DOWN);
            // Four words: left twice brings the first one to the middle.
            Pad(KeyboardCode.KEY_8);
            Pad(KeyboardCode.KEY_4);
            Pad(KeyboardCode.KEY_2);
            Pad(KeyboardCode.KEY_LEFT);
            Pad(KeyboardCode.KEY_LEFT);
            Assert.Equal(",,thanks,than,that", Labels(predict));
            Events(SceneBuilder.LeftController).OnTriggerPressed(Axis(0, 0));
            Assert.Equal("myself thanks", HandField.text);
        }

        [Fact]
        public void NineKeyBackspaceRestoresThePreviousWordsAndSymbolsArePicked()
        {
            Open("", true);
            GameObject predict = SceneBuilder.LeftKeyboard.transform.Find("Predict").gameObject;
            Pad(KeyboardCode.KEY_4);
            string first = Labels(predict);
            Pad(KeyboardCode.KEY_3);
            Pad(KeyboardCode.KEY_UP);
            Assert.Equal(first, Labels(predict));
            Assert.Equal("i", HandField.text);
            Pad(KeyboardCode.KEY_UP);
            Assert.Equal("", HandField.text);
            Assert.Equal(",,,,", Labels(predict));

            // Key 1 in letter mode opens the symbol picker; right moves it, the trigger takes the symbol.
            Pad(KeyboardCode.KEY_1);
            Assert.Equal(":,@,.,/,", Labels(predict));
            Pad(KeyboardCode.KEY_RIGHT);
            Events(SceneBuilder.LeftController).OnTriggerPressed(Axis(0, 0));
            Assert.Equal("/", HandField.text);
            Assert.Equal(",,,,", Labels(predict));
            // A second trigger leaves input mode.
            Events(SceneBuilder.LeftController).OnTriggerPressed(Axis(0, 0));
            Assert.False(SceneBuilder.LeftKeyboard.activeInHierarchy);
        }

        [Fact]
        public void WordWithoutPredictionsIsCorrectedLetterByLetter()
        {
            Open("", true);
            GameObject predict = SceneBuilder.LeftKeyboard.transform.Find("Predict").gameObject;
            VRTK_ControllerEvents pad = Events(SceneBuilder.LeftController);
            // "you" leads for the first key; no word fits two keys of wxyz, so the key's first letter is typed.
            Pad(KeyboardCode.KEY_9);
            Pad(KeyboardCode.KEY_9);
            Assert.Equal("yw", HandField.text);
            Assert.Equal("__", Underline);
            // Without words right leaves the letters, and so does a third key taken back.
            Pad(KeyboardCode.KEY_RIGHT);
            Pad(KeyboardCode.KEY_9);
            Pad(KeyboardCode.KEY_UP);
            Assert.Equal("yw", HandField.text);
            // The trigger offers each typed key's letters in turn, small and capital.
            pad.OnTriggerPressed(Axis(0, 0));
            Assert.Equal("X,W,w,x,y", Labels(predict));
            Pad(KeyboardCode.KEY_RIGHT);
            pad.OnTriggerPressed(Axis(0, 0));
            Assert.Equal("xw", HandField.text);
            Assert.Equal("_", Underline);
            Pad(KeyboardCode.KEY_LEFT);
            pad.OnTriggerPressed(Axis(0, 0));
            Assert.Equal("xW", HandField.text);
            Assert.Equal("", Underline);
            Assert.Equal(",,,,", Labels(predict));
        }

        [Fact]
        public void SuggestionReplacesTheLastWordAndPredictsTheNext()
        {
            Open("");
            Keys("G", "O", "O", "D", "Space", "M", "O", "R");
            SceneBuilder.Suggestions.GetComponent<NGramGenerator>().PredictNextWords("good");
            Assert.Equal("morning,night,luck", Labels(SceneBuilder.Suggestions));
            Click(SceneBuilder.Suggestions.transform.Find("Word0").gameObject);
            Assert.Equal("good morning ", WorldText);
            Assert.Equal("good morning |8", m_Typed[m_Typed.Count - 1]);
            Assert.Equal("the,of,and", Labels(SceneBuilder.Suggestions));
        }
        [Fact]
        public void ControllerButtonsReachTheHandlersRegisteredForThem()
        {
            List<string> got = new List<string>();
            Vector2 drag = Vector2.zero;
            ControllerInteractionEventHandler click = (s, e) => got.Add("click " + ((Component)s).name);
            InputCommon.RegisterClickEvent(click);
            InputCommon.RegisterMenuEvent((s, e) => got.Add("menu " + ((Component)s).name), false);
            InputCommon.RegisterMenuEvent((s, e) => got.Add("long " + ((Component)s).name), true);
            InputCommon.RegisterTouchPressedEvent((s, e) => got.Add("press " + ((Component)s).name));
            InputCommon.RegisterTouchReleasedEvent((s, e) => got.Add("release " + ((Component)s).name));
            InputCommon.RegisterPadDragEvent((s, e) => drag = e.touchpadAxis);
            VRTK_ControllerEvents right = Events(SceneBuilder.RightController);
            right.OnTriggerPressed(Axis(0, 0));
            // Over a UI element the press is the element's: no confirm.
            right.GetComponent<VRTK_UIPointer>().OnUIPointerElementEnter(new UIPointerEventArgs { isActive = true, currentTarget = WorldKey("Q").gameObject });
            right.OnTriggerPressed(Axis(0, 0));
            right.OnButtonTwoPressed(Axis(0, 0));
            Frames(2, 0.1f);
            right.OnButtonTwoReleased(Axis(0, 0));
            Frames(2, 0.1f);
            // The headset's touchpad selects too; a press and release at another place is a drag.
            VRTK_ControllerEvents headset = Events(SceneBuilder.Headset);
            headset.OnTouchpadPressed(Axis(0.2f, -0.5f));
            headset.OnTouchpadReleased(Axis(0.6f, -0.5f));
            Events(SceneBuilder.LeftController).OnButtonTwoPressed(Axis(0, 0));
            Frames(25, 0.1f);
            Events(SceneBuilder.LeftController).OnButtonTwoReleased(Axis(0, 0));
            Frames(3, 0.1f);
            InputCommon.UnRegisterClickEvent(click);
            Events(SceneBuilder.LeftController).OnTriggerPressed(Axis(0, 0));
            Assert.Equal(new[] { "click RightController", "menu RightController", "click Headset", "press Headset", "release Headset",
                "long LeftController" }, got);
            Assert.Equal(0.4f, drag.x, 4);
            Assert.Equal(0f, drag.y, 4);
        }

        [Fact]
        public void PointerGoesToTheLastControllerUsedAndFollowersTrackItsOrigin()
        {
            Assert.True(PointerController.IsActivation("Headset"));
            VRTK_ControllerEvents right = Events(SceneBuilder.RightController);
            right.OnTouchpadPressed(Axis(0, 0));
            right.OnTouchpadReleased(Axis(0, 0));
            Frames(3);
            Assert.True(PointerController.IsActivation("RightController"));
            Assert.False(PointerController.IsActivation("Headset"));
            Assert.Equal(VRTK_UIPointer.ActivationMethods.AlwaysOn, right.GetComponent<VRTK_UIPointer>().activationMode);
            Assert.Equal(VRTK_UIPointer.ActivationMethods.HoldButton, SceneBuilder.Headset.GetComponent<VRTK_UIPointer>().activationMode);

            Transform origin = right.GetComponent<VRTK_StraightPointerRenderer>().GetPointerObjects()[0].transform;
            origin.localPosition = new Vector3(0f, 0.1f, 0.3f);
            origin.localEulerAngles = new Vector3(20f, 0f, 0f);
            Frames(1);
            Transform follower = right.transform.Find("PointerFollower");
            Assert.True(Vector3.Distance(origin.position, follower.position) < 1e-4f);
            Assert.True(Quaternion.Angle(origin.rotation, follower.rotation) < 0.01f);

            // The menu button's icon shows its press.
            Image icon = right.transform.Find("ControllerTooltips/TriggerTooltip/TooltipCanvas/Menu").GetComponent<Image>();
            right.OnButtonTwoPressed(Axis(0, 0));
            Assert.Equal(icon.GetComponent<ControllerMenu>().pressedColor, icon.color);
            right.OnButtonTwoReleased(Axis(0, 0));
            Assert.Equal(Color.white, icon.color);
        }

        [Fact]
        public void ControllerMenuShowsPlayerKeysOrKeyboardByMode()
        {
            Transform hand = SceneBuilder.LeftController.transform;
            ControllerMenuManager menu = hand.GetComponentInChildren<ControllerMenuManager>(true);
            GameObject tips = hand.Find("ControllerTooltips").gameObject, radial = hand.Find("RadialMenu").gameObject;
            PlayControl.instance.playerStatusEvent.Invoke(PlayController_Status.ControllerPlay);
            Assert.Equal(new[] { true, true, false }, new[] { tips.activeSelf, radial.activeSelf, SceneBuilder.LeftKeyboard.activeSelf });
            menu.KeyboardSwitchStatusEvent.Invoke(true);
            Assert.Equal(new[] { false, false, true }, new[] { tips.activeSelf, radial.activeSelf, SceneBuilder.LeftKeyboard.activeSelf });
            PlayControl.instance.playerStatusEvent.Invoke(PlayController_Status.ControllerStop);
            Assert.True(SceneBuilder.LeftKeyboard.activeSelf);
            menu.KeyboardSwitchStatusEvent.Invoke(false);
            Assert.Equal(new[] { true, false, false }, new[] { tips.activeSelf, radial.activeSelf, SceneBuilder.LeftKeyboard.activeSelf });
        }

        [Fact]
        public void LeavingTheMainMenuHidesTheKeyboard()
        {
            Open("a");
            Views.ViewRoot.instance.OnClickUi(new Views.UGUI_BrowserPanelContext());
            Frames(2);
            Assert.False(SceneBuilder.WorldKeyboard.activeSelf);
            SceneBuilder.WorldKeyboard.GetComponent<UGUI.KeyboardHandler>().Go();
            Assert.Null(m_Ended);
        }

        [Fact]
        public void SelectionClicksAndPointerEntriesPulseTheController()
        {
            int played = 0;
            typeof(SoundEffectManager).GetField("audioClip", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, AudioClip.Create("GLASS", 1, 1, 44100, false, data => played++));
            VRTK_ControllerEvents right = Events(SceneBuilder.RightController);
            right.OnTriggerPressed(Axis(0, 0));
            right.OnButtonTwoPressed(Axis(0, 0));
            Assert.Equal(2, played);

            Open("");
            VRTK_UIPointer pointer = right.GetComponent<VRTK_UIPointer>();
            VRTK_ControllerReference reference = VRTK_ControllerReference.GetControllerReference(SceneBuilder.RightController);
            int pulses = VRTK_ControllerHaptics.pulseCount;
            foreach (GameObject target in new[] { WorldKey("Q").gameObject, WorldKey("Q").gameObject, WorldKey("W").gameObject, WorldKey("Go").gameObject })
            {
                pointer.OnUIPointerElementEnter(new UIPointerEventArgs { controllerReference = reference, isActive = target.name != "W", currentTarget = target });
            }
            // Q once (the same element again does not pulse), W not (inactive pointer), Go twice (its TestUiEvent too).
            Assert.Equal(pulses + 3, VRTK_ControllerHaptics.pulseCount);
            Assert.Equal(2u, VRTK_ControllerHaptics.lastReference.index);
            right.GetComponent<VRTK_Pointer>().OnDestinationMarkerEnter(new DestinationMarkerEventArgs { controllerReference = reference, target = SceneBuilder.Environment.transform });
            Assert.Equal(pulses + 4, VRTK_ControllerHaptics.pulseCount);

            // The controller that holds the beam, switched off and on again (as when it loses and finds tracking), pulses once.
            right.OnTouchpadPressed(Axis(0, 0));
            right.OnTouchpadReleased(Axis(0, 0));
            SceneBuilder.RightController.SetActive(false);
            SceneBuilder.RightController.SetActive(true);
            pulses = VRTK_ControllerHaptics.pulseCount;
            right.GetComponent<VRTK_Pointer>().OnDestinationMarkerEnter(new DestinationMarkerEventArgs { controllerReference = reference, target = SceneBuilder.Environment.transform });
            Assert.Equal(pulses + 1, VRTK_ControllerHaptics.pulseCount);
        }
    }
}
