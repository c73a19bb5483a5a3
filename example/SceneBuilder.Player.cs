// The player's part of the scene: PlayControl and PlayerPadControl under Managers, the player view (UGUI_PlayerController)
// with the children its code looks up, and the controllers' volume bars (ControllerVolume).
using System;
using UnityEngine;
using UnityEngine.UI;
using VRTK;
using VrPlayer.Output;
using VrPlayer.PlayController;
using VrPlayer.UGUI;

namespace VrPlayer.Example
{
    public static partial class SceneBuilder
    {
        public static GameObject PlayControlObject;   // "PlayControl" under Managers
        public static GameObject MoreSelect;          // the player's "SecondLevel/Panel_MoreSelect"

        static partial void BuildPlayer()
        {
            PlayControlObject = Add(Managers, "PlayControl", typeof(PlayControl));
            Add(Managers, "PlayerPadControl", typeof(PlayerPadControl)).GetComponent<PlayerPadControl>().playPanel = PlayerView;

            UGUI_PlayerController player = PlayerView.AddComponent<UGUI_PlayerController>();
            player.device = VRTK_DeviceFinder.Devices.MainCamera;
            player.playPanelObject = PlayerView;

            GameObject main = Add(PlayerView, "UGUI_MainController");
            PlayerButton(main, "Prev");
            GameObject playPause = PlayerButton(main, "PlayPause");
            Add(playPause, "Play", typeof(Image));
            Add(playPause, "Pause", typeof(Image));
            foreach (string name in new[] { "Stop", "Next", "Drag", "Volume" })
            {
                PlayerButton(main, name);
            }
            PlayerDropdown(main, "Screen", PlayerCustomDropdown.DropdownType.DropdownScreen, 5, player);
            PlayerDropdown(main, "Video3DMode", PlayerCustomDropdown.DropdownType.DropdownVideo, 3, player);
            PlayerButton(main, "More");
            GameObject light = Add(main, "Light");
            PlayerButton(light, "On").GetComponent<Button>().onClick.AddListener(player.Button_LightOn);
            PlayerButton(light, "Off").GetComponent<Button>().onClick.AddListener(player.Button_LightOff);

            GameObject progress = Add(main, "Progress");
            Add(progress, "StartText", typeof(Text));
            GameObject bar = Add(progress, "ProgressBar", typeof(Image), typeof(ProcessSlider));
            ((Slider)bar.GetComponent<Slider>()).targetGraphic = bar.GetComponent<Image>();
            Add(Add(bar, "Background", typeof(Image)), "Download", typeof(Image));
            Add(progress, "EndText", typeof(Text));

            GameObject second = Add(PlayerView, "SecondLevel");
            GameObject volume = Add(second, "VolumeBar");
            Add(volume, "Slider", typeof(Slider));
            PlayerButton(volume, "Mute");
            Add(volume, "Label", typeof(Text));
            volume.AddComponent<VolumeController>();

            GameObject screens = Add(second, "ScreenSelect");
            foreach (string name in new[] { "Plane", "Camber", "Sphere", "Hemisphere", "Cinema" })
            {
                PlayerButton(screens, name);
            }
            screens.AddComponent<ScreenSelectActions>().playerController = PlayerView;

            GameObject modes = Add(second, "3DSelect");
            foreach (string name in new[] { "TopBottom", "LeftRight", "None" })
            {
                PlayerButton(modes, name);
            }
            modes.AddComponent<SoildSelectActions>().playerController = PlayerView;

            MoreSelect = Add(second, "Panel_MoreSelect");
            foreach (string name in new[] { "Setting", "Tracks", "Subts", "SubtsCodec", "Loop" })
            {
                Add(Add(MoreSelect, name, typeof(TextColoredButton)), "Text", typeof(Text));
            }
            MoreSelectActions more = MoreSelect.AddComponent<MoreSelectActions>();
            more.playerController = PlayerView;
            more.tracksList = PlayerList(MoreSelect, "TracksList", typeof(TrackHandler));
            more.subtsList = PlayerList(MoreSelect, "SubtsList", typeof(SubtilteHandler));
            more.subtsCodecList = PlayerList(MoreSelect, "SubtsCodecList", typeof(SubtilteCodecHandler));
            more.LoopsList = PlayerList(MoreSelect, "LoopsList", typeof(LoopHandler));
            foreach (GameObject panel in new[] { volume, screens, modes, MoreSelect })
            {
                panel.SetActive(false);
            }

            foreach (GameObject hand in new[] { LeftController, RightController })
            {
                GameObject handVolume = Add(hand, "ControllerVolume");
                GameObject slider = Add(handVolume, "VolumeSlider", typeof(RectTransform), typeof(Slider));
                slider.SetActive(false);
                ControllerVolume controllerVolume = handVolume.AddComponent<ControllerVolume>();
                controllerVolume.device = hand == LeftController ? VRTK_DeviceFinder.Devices.LeftController : VRTK_DeviceFinder.Devices.RightController;
                controllerVolume.sliderTarget = slider;
            }
        }

        // The screens are the Screens part's: PlayControl plays on their "MainScreen" children.
        static partial void LinkPlayer()
        {
            PlayControl control = PlayControlObject.GetComponent<PlayControl>();
            control.plane = PanelScreen;
            control.cylinder = CurveScreen;
            control.sphere180 = HemisphereScreen;
            control.sphere360 = SphereScreen;
            control.cinema = CinemaScreen;
        }

        private static GameObject PlayerButton(GameObject parent, string name)
        {
            GameObject go = Add(parent, name, typeof(Image), typeof(Button));
            go.GetComponent<Button>().targetGraphic = go.GetComponent<Image>();
            return go;
        }

        private static void PlayerDropdown(GameObject parent, string name, PlayerCustomDropdown.DropdownType type, int count,
            UGUI_PlayerController player)
        {
            GameObject go = PlayerButton(parent, name);
            Add(go, "Image", typeof(Image));
            PlayerCustomDropdown dropdown = go.AddComponent<PlayerCustomDropdown>();
            dropdown.customType = type;
            dropdown.playerController = player;
            dropdown.normalSprites = new Sprite[count];
            dropdown.selectSprites = new Sprite[count];
        }

        // A list of the More panel: the scroll view with its content and the row template (ContentItemHandler).
        private static GameObject PlayerList(GameObject parent, string name, Type handler)
        {
            GameObject list = Add(parent, name, typeof(ScrollRect));
            GameObject content = Add(list, "Content", typeof(VerticalLayoutGroup));
            GameObject template = Add(list, "Template");
            Add(template, "Text", typeof(Text));
            template.SetActive(false);
            ContentItemHandler items = (ContentItemHandler)list.AddComponent(handler);
            items.scrollView = list;
            items.contentObject = content;
            items.template = template;
            Set(items, "moreSetting", parent);
            list.SetActive(false);
            return list;
        }
    }
}
