// Tests of the player: play from a list, the buttons and the end of a file, progress and seek, screen shape and 3D mode,
// volume, the More panel, light, leaving and resuming, headset mount.
using System.Linq;
using com.alnelix.mediaplayeradapter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRTK;
using VrPlayer.DatabaseHelper;
using VrPlayer.Example;
using VrPlayer.Front;
using VrPlayer.Input;
using VrPlayer.Output;
using VrPlayer.PlayController;
using VrPlayer.UGUI;
using VrPlayer.Views;
using Xunit;
using Db = VrPlayer.DatabaseHelper.DatabaseHelper;
using Lib = VrPlayer.Library.Library;

namespace VrPlayer.Tests
{
    public class PlayerTests : TestScene
    {
        private const string PlayerName = "UGUI_PlayerController";
        private readonly string m_A, m_B, m_C;

        // A later start (the database exists, so the main menu is on top) with three videos in a folder of /sdcard.
        public PlayerTests() : base(false)
        {
            LaterStart();
            string dir = Videos("a.mp4", "b.mp4", "c.mp4");
            m_A = dir + "/a.mp4";
            m_B = dir + "/b.mp4";
            m_C = dir + "/c.mp4";
            Build();
            Frames(10);
        }

        private static NativePlayer Device
        {
            get { return NativePlayer.Last; }
        }

        private static UGUI_PlayerController View
        {
            get { return SceneBuilder.PlayerView.GetComponent<UGUI_PlayerController>(); }
        }

        private static PlayerControllerStatus Status
        {
            get { return PlayControl.instance.GetCurrentStatus(); }
        }

        // What the video list does on a tap: the play context, Player_Start, then the player view.
        private void Play(string file)
        {
            View.SetPlayContext(new PlayContext(file, new[] { m_A, m_B, m_C }.Select(p => new ProgramInfo { path = p, complete = true }).ToList()));
            View.Player_Start(false, false, false);
            ViewRoot.instance.OnClickUi(new UGUI_PlayerControllerContext());
            Frames(5);
        }

        private static GameObject Find(string path)
        {
            return SceneBuilder.PlayerView.transform.Find(path).gameObject;
        }

        private static void Click(string path)
        {
            Click(Find(path));
        }

        // Plays file on a device with the given audio and subtitle tracks, then opens the More panel.
        private void PlayWithMore(string file, int audioTracks, int subtitleTracks)
        {
            Device.audioTracks = audioTracks;
            Device.subtitleTracks = subtitleTracks;
            Play(file);
            Click("UGUI_MainController/More");
            Frames(10);
        }

        // A press on a tab of the More panel, then a tap on a row of the list it shows.
        private static void Pick(string tab, string list, string row)
        {
            Send(SceneBuilder.MoreSelect.transform.Find(tab).gameObject, ExecuteEvents.pointerUpHandler);
            Frames(2);
            Tap(SceneBuilder.MoreSelect.transform.Find(list + "/Content/" + row).gameObject);
        }

        private static string Text(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        private static Transform Screen(string controller, string child = "MainScreen")
        {
            return SceneBuilder.Environment.transform.Find(controller + "/" + child);
        }

        private static Material Video(string controller, string child = "MainScreen")
        {
            return Screen(controller, child).GetComponent<Renderer>().materials[0];
        }

        private static PlayHistoryRecord Row(string file)
        {
            return Db.PlayHistory_GetRecordByName(file);
        }

        [Fact]
        public void PlayFromListStartsAtTheStoredPositionWithTheProgramsPictureSettings()
        {
            bool isNew = false;
            PlayHistoryRecord row = Db.PlayHistory_GetOrCreateRecordByFileName(m_A, ref isNew);
            row.StopPostion = "00:00:30";
            row.ProgramType = (uint)Video3DMode.LEFT_RIGHT;
            Db.PlayHistory_UpdateRecordByParams(m_A, row);
            ProgramSettingRecord setting = Db.ProgSetting_GetOrCreatRecordByFileName(m_A);
            setting.Brightness = 80;
            setting.Contrast = 30;
            setting.Tinge = 70;
            setting.Exchange = true;
            setting.Ratio = (int)AspectMode.ASPECE_4_3;
            Db.ProgSetting_UpdateRecord(setting);

            Play(m_A);

            Assert.Equal(m_A, Device.path);
            Assert.Equal(30000, Device.startPosition);
            Assert.Equal(PlayerControllerStatus.STARTED, Status);
            Assert.Equal(PlayerName, ViewRoot.GetCurrentUiName());
            Assert.False(string.IsNullOrEmpty(Row(m_A).PlayTime));
            Material video = Video("PanelScreenController");
            Assert.Equal(1.9f, video.GetFloat("_Brightness"), 3);
            Assert.Equal(0.9f, video.GetFloat("_Contrast"), 3);
            Assert.Equal(1.2f, video.GetFloat("_Saturation"), 3);
            // Left-right with the eyes swapped while the panel shows: the right half goes to the ExtScreen, on layer 0.
            Assert.Equal(new Vector2(0.5f, 1f), video.GetTextureScale("_MainTex"));
            Transform ext = Screen("PanelScreenController", "MainScreen/ExtScreen");
            Assert.True(ext.gameObject.activeSelf);
            Assert.Equal(0, ext.gameObject.layer);
            Assert.Equal(new Vector2(0.5f, 0f), ext.GetComponent<Renderer>().materials[0].GetTextureOffset("_MainTex"));
            Transform plane = Screen("PanelScreenController");
            Assert.Equal(4f / 3f, plane.localScale.x / plane.localScale.y, 3);
        }

        [Fact]
        public void AutoAspectFollowsTheVideosSize()
        {
            Device.width = 1440;
            ProgramSettingRecord setting = Db.ProgSetting_GetOrCreatRecordByFileName(m_A);
            setting.Ratio = (int)AspectMode.ASPECE_AUTO;
            Db.ProgSetting_UpdateRecord(setting);

            Play(m_A);
            Frames(5);

            Transform plane = Screen("PanelScreenController");
            Assert.Equal(4f / 3f, plane.localScale.x / plane.localScale.y, 3);
        }

        [Fact]
        public void PlayPauseNextPrevAndStop()
        {
            Play(m_A);
            Frames(60);

            Click("UGUI_MainController/PlayPause");
            Assert.False(Device.playing);
            Assert.Equal(PlayerControllerStatus.PAUSED, Status);
            Click("UGUI_MainController/PlayPause");
            Assert.True(Device.playing);

            Click("UGUI_MainController/Next");
            Assert.Equal(m_B, Device.path);
            Assert.Equal(0, Device.startPosition);
            Assert.Equal("00:00:01", Row(m_A).StopPostion);
            Assert.NotNull(Row(m_B));
            Assert.NotNull(Db.ProgSetting_GetRecordByFileName(m_B));

            Click("UGUI_MainController/Prev");
            Assert.Equal(m_A, Device.path);
            Assert.Equal(1000, Device.startPosition);

            Click("UGUI_MainController/Stop");
            Assert.False(Device.playing);
            Assert.Equal(PlayerControllerStatus.STOPED, Status);
            Assert.Equal("00:00:00", Row(m_A).StopPostion);
        }

        // Every file of the list removed while one plays: Next and Prev go round the list once and stay on it.
        [Fact]
        public void NextAndPrevWithEveryFileGoneStayOnTheCurrentOne()
        {
            Play(m_A);
            foreach (string file in new[] { m_A, m_B, m_C })
            {
                System.IO.File.Delete(file);
            }

            Click("UGUI_MainController/Next");
            Assert.Equal(m_A, UGUI_PlayerController.playContext.current);
            Click("UGUI_MainController/Prev");
            Assert.Equal(m_A, UGUI_PlayerController.playContext.current);
            Assert.Equal(PlayerName, ViewRoot.GetCurrentUiName());
        }

        [Theory]
        [InlineData(PlayController_Loop.Order)]
        [InlineData(PlayController_Loop.Single)]
        [InlineData(PlayController_Loop.None)]
        public void EndOfFileFollowsTheLoopMode(PlayController_Loop mode)
        {
            Device.duration = 2000;
            PlayControl.instance.SetLoopMode(mode);
            Play(m_A);
            Frames(150);

            if (mode == PlayController_Loop.None)
            {
                Assert.Equal(PlayerControllerStatus.STOPED, Status);
                Assert.False(Device.playing);
                Assert.Equal("UGUI_MainMenu", ViewRoot.GetCurrentUiName());
                Assert.Equal("00:00:00", Row(m_A).StopPostion);
                return;
            }
            Assert.Equal(PlayerControllerStatus.STARTED, Status);
            Assert.Equal(NativePlayer.STATE_READY, Device.GetStatus());
            Assert.InRange(Device.GetCurrentPos(), 300, 800);
            Assert.Equal(mode == PlayController_Loop.Order ? m_B : m_A, Device.path);
            Assert.Equal(mode == PlayController_Loop.Single ? 0 : -1, Device.lastSeek);
            Assert.Equal(PlayerName, ViewRoot.GetCurrentUiName());
        }

        [Fact]
        public void ProgressFollowsThePositionAndAClickOrADragSeeks()
        {
            Play(m_A);
            Frames(90);

            int position = Device.GetCurrentPos();
            Assert.Equal(Lib.Lib_Time2Str(position), Text("UGUI_MainController/Progress/StartText"));
            Assert.Equal("00:02:00", Text("UGUI_MainController/Progress/EndText"));
            GameObject bar = Find("UGUI_MainController/Progress/ProgressBar");
            Slider slider = bar.GetComponent<Slider>();
            Assert.Equal(position / 120000f, slider.value, 2);

            slider.value = 0.5f;        // where the pointer presses
            Send(bar, ExecuteEvents.pointerDownHandler);
            Send(bar, ExecuteEvents.pointerUpHandler);
            Frames(10);
            Assert.Equal(60000, Device.lastSeek);

            Send(bar, ExecuteEvents.initializePotentialDrag);
            Frames(20);
            slider.value = 0.25f;       // where the drag has gone
            Send(bar, ExecuteEvents.dragHandler);
            Frames(10);
            Assert.Equal("00:00:30", Text("UGUI_MainController/Progress/StartText"));
            Assert.Equal(60000, Device.lastSeek);
            Send(bar, ExecuteEvents.pointerUpHandler);
            Send(bar, ExecuteEvents.endDragHandler);
            Frames(10);
            Assert.Equal(30000, Device.lastSeek);

            slider.value = 0.75f;       // a tap that does not move: Unity's press also offers the slider a drag
            Send(bar, ExecuteEvents.pointerDownHandler);
            Send(bar, ExecuteEvents.initializePotentialDrag);
            Send(bar, ExecuteEvents.pointerUpHandler);
            Frames(10);
            Assert.Equal(90000, Device.lastSeek);
        }

        // The right controller's touchpad, as VRTK raises it.
        private static void Touchpad(bool press, float angle, Vector2 axis)
        {
            VRTK_ControllerEvents events = SceneBuilder.RightController.GetComponent<VRTK_ControllerEvents>();
            ControllerInteractionEventArgs e = new ControllerInteractionEventArgs { touchpadAngle = angle, touchpadAxis = axis };
            if (press)
            {
                events.OnTouchpadPressed(e);
            }
            else
            {
                events.OnTouchpadReleased(e);
            }
        }

        [Fact]
        public void TouchpadRightStepsTheProgressAndSeeksOnRelease()
        {
            Play(m_A);
            Frames(60);
            Slider slider = Find("UGUI_MainController/Progress/ProgressBar").GetComponent<Slider>();

            Touchpad(true, 90f, new Vector2(1f, 0f));
            Frames(30);
            float held = slider.value;
            Assert.InRange(held, 0.055f, 0.075f);
            Assert.Equal(-1, Device.lastSeek);
            Touchpad(false, 90f, new Vector2(1f, 0f));
            Assert.Equal((int)(120000 * held), Device.lastSeek);
        }

        [Fact]
        public void TouchpadDragSeeksSidewaysAndChangesTheVolumeUpwards()
        {
            Play(m_A);
            Frames(60);

            int position = PlayControl.instance.GetCurrentTimeInMs();
            Touchpad(true, 90f, new Vector2(0.2f, 0f));
            Touchpad(false, 90f, new Vector2(0.7f, 0f));
            Assert.Equal(position + 5000, Device.lastSeek);

            Touchpad(true, 0f, new Vector2(0f, 0.1f));
            Touchpad(false, 0f, new Vector2(0f, 0.6f));
            Assert.Equal(SystemDefaultConfig.DefaultVolume + 5, PlayControl.instance.GetVolume());
            Assert.Equal((SystemDefaultConfig.DefaultVolume + 5) / 255f, Device.volume, 4);
        }

        [Fact]
        public void ControllerTouchpadUpRaisesTheVolumeWhileHeld()
        {
            Play(m_A);
            Frames(60);
            ControllerVolume volume = SceneBuilder.RightController.GetComponentInChildren<ControllerVolume>();

            Touchpad(true, 0f, new Vector2(0f, 1f));
            Frames(30);
            Assert.True(volume.sliderTarget.activeSelf);
            Assert.InRange(PlayControl.instance.GetVolume(), SystemDefaultConfig.DefaultVolume + 12, SystemDefaultConfig.DefaultVolume + 18);
            Touchpad(false, 0f, new Vector2(0f, 1f));
            int released = PlayControl.instance.GetVolume();
            Frames(30);
            Assert.False(volume.sliderTarget.activeSelf);
            Assert.Equal(released, PlayControl.instance.GetVolume());
            Assert.Equal(released / 255f, Device.volume, 4);

            // Held again while the menu key leaves the player: the release still ends the steps.
            Touchpad(true, 0f, new Vector2(0f, 1f));
            Frames(10);
            ViewRoot.instance.UIResume();
            Touchpad(false, 0f, new Vector2(0f, 1f));
            released = PlayControl.instance.GetVolume();
            Frames(30);
            Assert.False(volume.sliderTarget.activeSelf);
            Assert.Equal(released, PlayControl.instance.GetVolume());
        }

        [Theory]
        [InlineData("Plane", ScreenMode.PLANE, "PanelScreenController")]
        [InlineData("Camber", ScreenMode.CYLINDER, "CurveScreenController")]
        [InlineData("Sphere", ScreenMode.SPHERE_360, "SphereScreenController")]
        [InlineData("Hemisphere", ScreenMode.SPHERE_180, "HemisphereScreenController")]
        [InlineData("Cinema", ScreenMode.CINEMA, "CinemaScreenController")]
        public void ScreenButtonShowsThatScreenAndSavesIt(string button, ScreenMode mode, string screen)
        {
            Play(m_A);
            Click("UGUI_MainController/Screen");
            Assert.True(Find("SecondLevel/ScreenSelect").activeSelf);
            Click("SecondLevel/ScreenSelect/" + button);
            Frames(2);

            foreach (string controller in new[] { "PanelScreenController", "CurveScreenController", "SphereScreenController",
                "HemisphereScreenController", "CinemaScreenController" })
            {
                Assert.Equal(controller == screen, SceneBuilder.Environment.transform.Find(controller).gameObject.activeSelf);
            }
            Assert.Equal((uint)mode, Row(m_A).PlayScreen);
            Assert.IsType<RenderTexture>(Video(screen).mainTexture);
        }

        [Theory]
        [InlineData("TopBottom", Video3DMode.TOP_BOTTOM, 1f, 0.5f, 0f, 0.5f)]
        [InlineData("LeftRight", Video3DMode.LEFT_RIGHT, 0.5f, 1f, 0.5f, 0f)]
        [InlineData("None", Video3DMode.NONE, 1f, 1f, 0.5f, 0f)]
        public void ModeButtonSplitsTheTextureAndSavesIt(string button, Video3DMode mode, float sx, float sy, float ox, float oy)
        {
            Play(m_A);
            Click("UGUI_MainController/Video3DMode");
            Click("SecondLevel/3DSelect/LeftRight");
            Frames(2);
            Click("SecondLevel/3DSelect/" + button);
            Frames(2);

            Assert.Equal((uint)mode, Row(m_A).ProgramType);
            Material video = Video("PanelScreenController");
            Material ext = Video("PanelScreenController", "MainScreen/ExtScreen");
            Assert.Equal(new Vector2(sx, sy), video.GetTextureScale("_MainTex"));
            Assert.Equal(mode == Video3DMode.NONE ? null : video.mainTexture, ext.mainTexture);
            Assert.Equal(new Vector2(ox, oy), ext.GetTextureOffset("_MainTex"));     // None leaves the offset, with no texture
        }

        [Fact]
        public void VolumeBarSliderAndMuteReachThePlayer()
        {
            Play(m_A);
            GameObject bar = Find("SecondLevel/VolumeBar");
            bar.SetActive(true);
            Slider slider = bar.GetComponentInChildren<Slider>();
            Assert.Equal(SystemDefaultConfig.DefaultVolume / 255f, slider.value, 3);

            slider.value = 0.5f;
            Assert.Equal(127 / 255f, Device.volume, 4);
            Assert.Equal("50", bar.transform.Find("Label").GetComponent<Text>().text);
            Click("SecondLevel/VolumeBar/Mute");
            Assert.Equal(0f, Device.volume);
            Click("SecondLevel/VolumeBar/Mute");
            Assert.Equal(127 / 255f, Device.volume, 4);
            Assert.Equal(127, PlayControl.instance.GetVolume());
        }

        // The light keys switch the environment light (UGUI_Initialise's "Light"), bring the other key to the top and close
        // an open panel; the main menu lights the room, and the player applies the user's choice again on entering.
        [Fact]
        public void LightOffAndOnSwitchTheEnvironmentLight()
        {
            Play(m_A);
            GameObject light = SceneBuilder.Initialise.transform.Find("Light").gameObject;
            Transform on = Find("UGUI_MainController/Light/On").transform, off = Find("UGUI_MainController/Light/Off").transform;
            Assert.True(light.activeSelf);
            Click("UGUI_MainController/Screen");

            Click("UGUI_MainController/Light/Off");
            Assert.False(light.activeSelf);
            Assert.True(on.GetSiblingIndex() > off.GetSiblingIndex());
            Assert.False(Find("SecondLevel/ScreenSelect").activeSelf);
            ViewRoot.instance.UIResume();
            Assert.True(light.activeSelf);
            Play(m_A);
            Assert.False(light.activeSelf);

            Click("UGUI_MainController/Light/On");
            Assert.True(light.activeSelf);
            Assert.True(off.GetSiblingIndex() > on.GetSiblingIndex());
        }

        [Fact]
        public void MorePanelPicksReachThePlayerAndTheHistory()
        {
            PlayWithMore(m_A, 2, 1);

            Pick("Tracks", "TracksList", "und0");
            Assert.Equal(1, Device.audioTrack);
            Assert.Equal(1, Row(m_A).TrackIndex);

            Pick("Subts", "SubtsList", "und");
            Assert.Equal(0, Device.subtitleTrack);
            Assert.Equal(0, Row(m_A).SubtIndex);

            string code = SimpleJsonWrapper.GetCodecType(MenuOptionString.GetCurrentLangType())[1];    // the list's second row
            Pick("SubtsCodec", "SubtsCodecList", code);
            Assert.Equal(code, PlayControl.instance.GetCodePage());
            Assert.Equal(code, Row(m_A).SubtCode);

            Pick("Loop", "LoopsList", MenuOptionString.m_CurrentLanguage.single);
            Assert.Equal(PlayController_Loop.Single, PlayControl.instance.GetLoopMode());

            // Leaving keeps what was picked in the history row.
            ViewRoot.instance.UIResume();
            Assert.Equal(code, Row(m_A).SubtCode);
            Assert.Equal(1, Row(m_A).TrackIndex);
        }

        [Fact]
        public void LeavingStoresThePositionAndTheNextPlayResumesThere()
        {
            Play(m_A);
            Frames(180);

            ViewRoot.instance.UIResume();       // the menu key: back

            Assert.Equal("00:00:03", Row(m_A).StopPostion);
            Assert.Equal(PlayerControllerStatus.STOPED, Status);
            Assert.False(Device.playing);
            Assert.Equal("UGUI_MainMenu", ViewRoot.GetCurrentUiName());
            Play(m_A);
            Assert.Equal(3000, Device.startPosition);
        }

        [Fact]
        public void HeadsetOffPausesAndOnResumes()
        {
            Play(m_A);

            OVRManager.RaiseHMDUnmounted();
            Assert.False(Device.playing);
            Assert.Equal(PlayerControllerStatus.PAUSED, Status);
            OVRManager.RaiseHMDMounted();
            Assert.True(Device.playing);
            Assert.Equal(PlayerControllerStatus.STARTED, Status);
        }

        [Fact]
        public void MorePanelLeftOpenListsTheNextFilesTracks()
        {
            PlayWithMore(m_A, 2, 1);
            ViewRoot.instance.UIResume();       // leaves with the More panel open

            PlayWithMore(m_B, 3, 2);

            Send(SceneBuilder.MoreSelect.transform.Find("Tracks").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(2);
            Assert.Equal(new[] { "und", "und0", "und1" }, Rows(SceneBuilder.MoreSelect.transform.Find("TracksList").gameObject).Select(r => r.name));
            Send(SceneBuilder.MoreSelect.transform.Find("Subts").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(2);
            Assert.Equal(new[] { "Turn off", "und", "und0" }, Rows(SceneBuilder.MoreSelect.transform.Find("SubtsList").gameObject).Select(r => r.name));
        }
    }
}
