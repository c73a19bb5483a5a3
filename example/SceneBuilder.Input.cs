// The input's part of the scene: the pointers and button listeners of the headset and the controllers, the world
// keyboard (KeyboardHandler, its keys and its suggestion row), the nine-key keyboard on each controller and the
// controllers' menu button icon.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRTK;
using VrPlayer.Input;
using VrPlayer.Output;
using VrPlayer.UGUI;
using VrPlayer.WordPrediction;

namespace VrPlayer.Example
{
    public static partial class SceneBuilder
    {
        public static GameObject LeftKeyboard;                 // "ControllerMenu/Keyboard" under the left controller (nine keys;
                                                               // the right controller has its own)
        public static GameObject Suggestions;                  // the world keyboard's suggestion row (AutocompleteWordPicker)

        static partial void BuildInput()
        {
            // The Gear VR headset's touchpad selects; the controllers select with the trigger.
            Pointer(Headset, VRTK_ControllerEvents.ButtonAlias.TouchpadPress);
            Pointer(LeftController, VRTK_ControllerEvents.ButtonAlias.TriggerPress);
            Pointer(RightController, VRTK_ControllerEvents.ButtonAlias.TriggerPress);
            LeftKeyboard = HandKeyboard(LeftController);
            HandKeyboard(RightController);
            BuildWorldKeyboard();
        }

        static partial void LinkInput()
        {
            InputMethodManager manager = ViewRootObject.GetComponent<InputMethodManager>();
            manager.mainMenuReference = MainMenuView.transform;
            manager.browserPanelReference = BrowserPanelView.transform;
            MainMenuView.AddComponent<HideKeyboard>();
        }

        // A device's pointer beam, UI pointer and button listener; PointerController hands the beam between them.
        private static void Pointer(GameObject device, VRTK_ControllerEvents.ButtonAlias selection)
        {
            device.AddComponent<VRTK_ControllerEvents>();
            device.AddComponent<VRTK_UIPointer>().selectionButton = selection;
            VRTK_Pointer pointer = device.AddComponent<VRTK_Pointer>();
            pointer.selectionButton = selection;
            pointer.pointerRenderer = device.AddComponent<VRTK_StraightPointerRenderer>();
            device.AddComponent<PointerRaycasterListener>();
            if (device != Headset)
            {
                device.AddComponent<UIConponentHapticPulse>();
                Add(device, "PointerFollower", typeof(FollowOrginPointer));
                GameObject menuIcon = device.transform.Find("ControllerTooltips/TriggerTooltip/TooltipCanvas/Menu").gameObject;
                menuIcon.AddComponent<Image>();
                menuIcon.AddComponent<ControllerMenu>();
            }
            device.AddComponent<PointerController>();
        }

        // The nine-key keyboard on a controller's touchpad, shown by the hand's ControllerMenuManager in input mode.
        private static GameObject HandKeyboard(GameObject hand)
        {
            GameObject menu = Add(hand, "ControllerMenu");
            GameObject keyboard = Add(menu, "Keyboard", typeof(RectTransform));
            keyboard.SetActive(false);
            // One image per KeyboardCode (KEY_1..KEY_9, UP, DOWN, LEFT, RIGHT); the nine keys and DOWN carry a label.
            Image[] images = new Image[(int)KeyboardCode.KEY_NONE];
            Text[] texts = new Text[images.Length];
            GameObject keys = Add(keyboard, "Keys");
            for (int i = 0; i < images.Length; i++)
            {
                GameObject key = Add(keys, ((KeyboardCode)i).ToString(), typeof(Image));
                images[i] = key.GetComponent<Image>();
                if (i <= (int)KeyboardCode.KEY_9 || i == (int)KeyboardCode.KEY_DOWN)
                {
                    texts[i] = Add(key, "Text", typeof(Text)).GetComponent<Text>();
                }
            }
            GameObject vertical = Add(keyboard, "VerticalOption");
            foreach (string mode in new[] { "Character", "Symbol", "Digit" })
            {
                Add(vertical, mode, typeof(Image));
            }
            GameObject predict = Add(keyboard, "Predict");
            Text[] labels = new Text[5];
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i] = Add(predict, "Word" + i, typeof(Text)).GetComponent<Text>();
            }
            GameObject field = Add(keyboard, "InputField", typeof(Image), typeof(InputFieldUnderline), typeof(TextFieldBehaviour));
            TextFieldBehaviour input = field.GetComponent<TextFieldBehaviour>();
            input.textComponent = Add(field, "Text", typeof(Text)).GetComponent<Text>();

            NGramGenerator words = keyboard.AddComponent<NGramGenerator>();
            input.NGramHandler = words;
            KeyboardMenuController controller = keyboard.AddComponent<KeyboardMenuController>();
            controller.m_KeysImageDic = images;
            controller.m_KeysTextDic = texts;
            controller.verticalOption = vertical.transform;
            keyboard.AddComponent<SmartMethodInput>();
            Levenshtein predictor = keyboard.AddComponent<Levenshtein>();
            predictor.inputText = input;
            predictor.NGramHandler = words;
            predictor.buttonLabels = labels;
            CharaterInputHandler characters = keyboard.AddComponent<CharaterInputHandler>();
            characters.inputText = input;
            characters.buttonLabels = labels;

            ControllerMenuManager manager = menu.AddComponent<ControllerMenuManager>();
            manager.tooltips = hand.transform.Find("ControllerTooltips").gameObject;
            manager.playPanel = hand.transform.Find("RadialMenu").gameObject;
            manager.keyboard = keyboard;
            return keyboard;
        }

        // The world keyboard (under ViewRoot, shown by InputMethodManager): its field, the letter keys named by their
        // letter (the label two levels below), digits, space, caps and symbol toggles, backspace, clear, Go, and the
        // suggestion row.
        private static void BuildWorldKeyboard()
        {
            GameObject field = Add(WorldKeyboard, "InputField", typeof(Image), typeof(InputField));
            field.GetComponent<InputField>().textComponent = Add(field, "Text", typeof(Text)).GetComponent<Text>();
            KeyboardHandler handler = WorldKeyboard.AddComponent<KeyboardHandler>();

            GameObject keys = Add(WorldKeyboard, "Keys");
            foreach (char c in "1234567890QWERTYUIOPASDFGHJKLZXCVBNM.")
            {
                string key = c.ToString();
                Key(keys, key, key, () => handler.ClickKey(key));
            }
            Key(keys, "Space", " ", () => handler.ClickKey(" "));
            Key(keys, ".com", ".com", () => handler.ClickKey(".com"));
            handler.caps = Key(keys, "Caps", "", handler.ToggleCase).transform;
            foreach (string face in new[] { "Upper", "Lower", "UnderLine" })
            {
                Add(handler.caps.gameObject, face, typeof(Image));
            }
            handler.sym = Key(keys, "Sym", "", handler.ToggleSymbol).transform;
            foreach (string face in new[] { "Char", "Symbol" })
            {
                Add(handler.sym.gameObject, face, typeof(Image));
            }
            // Backspace deletes on press and repeats while held.
            GameObject backspace = Add(keys, "Backspace", typeof(Image), typeof(TextColoredButton));
            Add(backspace, "Text", typeof(Text)).GetComponent<Text>().text = "<";
            TextColoredButton backspaceButton = backspace.GetComponent<TextColoredButton>();
            backspaceButton.SetTriggerAction(EventTriggerType.PointerDown, e => handler.BackspacePressed());
            backspaceButton.SetTriggerAction(EventTriggerType.PointerUp, e => handler.BackspaceReleased());
            Key(keys, "Clear", "Clear", handler.Clear);
            Key(keys, "Go", "Go", handler.Go).AddComponent<TestUiEvent>();

            Suggestions = Add(WorldKeyboard, "Suggestions");
            NGramGenerator words = Suggestions.AddComponent<NGramGenerator>();
            words.labels = new Text[3];
            for (int i = 0; i < words.labels.Length; i++)
            {
                GameObject word = Add(Suggestions, "Word" + i, typeof(Image), typeof(Button), typeof(AddCorrectWord));
                words.labels[i] = Add(word, "Text", typeof(Text)).GetComponent<Text>();
                AddCorrectWord pick = word.GetComponent<AddCorrectWord>();
                word.GetComponent<Button>().onClick.AddListener(pick.WordChosen);
            }
            AutocompleteWordPicker picker = Suggestions.AddComponent<AutocompleteWordPicker>();
            picker.TextField = field.GetComponent<InputField>();
            picker.WordPredictor = words;
        }

        // A key: a button named name whose label lies at "Background/Text".
        private static GameObject Key(GameObject parent, string name, string label, UnityAction click)
        {
            GameObject key = Add(parent, name, typeof(Image), typeof(Button));
            key.GetComponent<Button>().targetGraphic = key.GetComponent<Image>();
            Add(Add(key, "Background"), "Text", typeof(Text)).GetComponent<Text>().text = label;
            key.GetComponent<Button>().onClick.AddListener(click);
            return key;
        }
    }
}
