/*
 * Drives a video player and a media-info thumbnailer from IMGUI buttons for hands-on testing.
 * Start binds the player to the plane and sphere screens and to the speaker objects. OnGUI turns
 * each button press into one player call, redraws the text fields and the play-time box, and adds
 * one button per subtitle and audio stream. Update refreshes the play time every frame and, after
 * a thumbnail request, polls for the decoded frame. The gotImage flag links the thumbnail button
 * to that polling, and the count field is shared by the video and screen toggles.
 */
using UnityEngine;
using VrPlayer.PlayController;
using VrPlayer.Library;
using VRTK;

public class PlayerTest : MonoBehaviour
{
	public string FileName;
	public string FileName1;

	public GameObject mTargetScreen;
	public GameObject mSphereScreen;

	public int n3dMode = 0;
	private int temp3dMode = 0;

	private Player player = null;
	private MediaInfo mediainfo = null;

	public GameObject[] plane;

	public string[] loadFile;
	/// <summary>
	/// Parity counter shared by the next-video and change-model buttons: each press of either one
	/// increments it, so pressing one changes which branch the other takes next.
	/// </summary>
	int count = 0;

	public GameObject[] AudioSpeakers;

	private Texture2D imageTexture = null;
	/// <summary>
	/// True while no thumbnail is pending; Update polls for a frame only while it is false.
	/// </summary>
	private bool gotImage = true;
    private string playTime;
    private bool eyeSwap;
    private byte[] image;
    int cnt = 0;

    public int brightness = 120;
    public int saturation = 120;
    public int contrast = 120;
    private string mVolume = "255";

    void Start()
    {
        player = Player.GetPlayerController();
        player.SetSource(FileName);

        player.SetScreen(mTargetScreen, mSphereScreen, null, null, null);
        player.SetScreenMode (ScreenMode.PLANE);
        mSphereScreen.SetActive(false);

        // Four bytes per pixel for a 640×480 ARGB32 frame, 1,228,800 bytes in all, matching the
        // texture built in Update.
        image = new byte[640*480*4];

        mediainfo = MediaInfo.GetMediaInfoController();
        for (int i = 0; i < AudioSpeakers.Length; i++)
        {
            player.SetChannelSpeaker(AudioSpeakers[i], i);
        }
        // Speaker 0 also serves as the center speaker besides its channel slot, so AudioSpeakers
        // needs at least one element.
        player.SetAudioSpeaker(AudioSpeakers[0], Speaker.CENTER);
        // The 3D-mode button cycles onward from this starting value.
        temp3dMode = n3dMode;
        gotImage = true;
    }

    void Update()
    {
        // Integer division truncates, so 65,999 ms shows as 65.
        int seconds = player.GetCurrentTimeInMs() / 1000;
        playTime = seconds.ToString();
        cnt++;
        // Runs only between a Get Thumbnail press and the first successful fetch; getMediaImage is
        // polled once per frame until it returns true.
        if (!gotImage)
        {
            bool ret = mediainfo.getMediaImage(out image);
            LogManager.Info("get image---------------------ret = " + ret);
            if (ret)
            {
                imageTexture = new Texture2D(640, 480, TextureFormat.ARGB32, false);
                plane[1].GetComponent<Renderer>().material.mainTexture = imageTexture;
                imageTexture.LoadRawTextureData(image);
                // Byte offset 128,000 is pixel 32,000 at four bytes each, which is the first pixel
                // of row 50 in a 640-wide image; its four channel values are logged.
                int ind = 640 * 100 * 2;
                LogManager.Info("data " + image[ind] + "  " + image[ind + 1] + " " + image[ind + 2] + "  " + image[ind + 3]);
                imageTexture.Apply();
                // Stopping the thumbnailer and setting the flag back ends the polling after one
                // image.
                mediainfo.StopThumbnail();
                gotImage = true;
            }
        }

    }

    /// <summary>
    /// Called from OnGUI, so it queries stream info and rebuilds these buttons on every GUI event;
    /// it draws nothing when GetInfo yields null.
    /// </summary>
    void displayStreamInfo()
    {
        FileInfo fileInfo;
        player.GetInfo(out fileInfo);
        int index = 0;
        if(fileInfo != null)
        {
            foreach (SubtitleInfo subt in fileInfo.subtStreams)
            {
                if (GUI.Button(new Rect(1000, 50 + 50 * index, 100, 50), "Subt:" + subt.title))
                {
                    player.SetSubt(subt.streamIndex);
                }
                index++;
            }

            index = 0;
            foreach (AudioInfo audio in fileInfo.audioStreams)
            {
                if (GUI.Button(new Rect(1100, 50 + 50 * index, 150, 50), "Track:" + audio.title))
                {
                    player.SetTrack(index);
                }
                index++;
            }
        }
    }

    void OnGUI()
    {
        // GUI.Button returns true only for the click event, so each block runs once per press even
        // though OnGUI is called several times a frame.
        if (GUI.Button(new Rect(50, 0, 100, 80), "Load"))
        {
            print("start play video----------------------");
            player.SetSource(FileName);
            player.Start(0);
        }

        if (GUI.Button(new Rect(50, 80, 100, 80), "Play")) 
        {
            player.Resume ();
		}

		if (GUI.Button(new Rect(50, 160, 100, 80), "stop")) 
		{
            player.Stop ();
		}

        if (GUI.Button(new Rect(50, 240, 100, 80), "pause")) 
        {
            player.Pause();
        }

        if (GUI.Button(new Rect(50, 320, 100, 80), "3D mode"))
        {
            // Cycles 0→1→2→0: from 2, (2 + 1) % 3 gives 0, and the int is cast to Video3DMode.
            temp3dMode = (temp3dMode + 1) % 3;
            LogManager.Debug("set 3d mode is " + temp3dMode);
            player.Set3DMode((Video3DMode)temp3dMode);
        }

        if (GUI.Button(new Rect(150 , 0 , 100 , 80), "set track")) 
        {
            player.SetTrack(0);
        }

        if (GUI.Button(new Rect(150, 80, 100, 80), "fast forward"))
        {
			int time = player.GetCurrentTimeInMs ();
			LogManager.Debug ("GetSeekPosition   " + time);
			// Jumps 20,000 ms ahead, e.g. from 65,000 to 85,000.
			player.Seek (time + 20000);
        }

        if(GUI.Button(new Rect(150, 160, 100, 80), "fast backward"))
        {
			int time = player.GetCurrentTimeInMs ();
            player.Seek(time - 20000);
        }

        if(GUI.Button(new Rect(150 , 240 , 100 , 80), "next video"))
        {
            // The time taken by Stop, SetSource and Start together is measured here and logged as
            // a difference in ms.
            float timestamp = VrPlayer.Library.Library.GetTimeInMs();
            player.Stop();

            count++;
            // An even count plays FileName and an odd count plays FileName1.
            if (count % 2 == 0)
            {
                player.SetSource(FileName);
            }
            else
            {
                player.SetSource(FileName1);
            }
            player.Start(0);
            timestamp = VrPlayer.Library.Library.GetTimeInMs() - timestamp;
            LogManager.Debug("---------- use time = " + timestamp);
        }

        if(GUI.Button(new Rect(150, 320 , 100 , 80), "change model"))
        {
            count++;
            if (count % 2 == 0)
            {
                mTargetScreen.SetActive(false);
                mSphereScreen.SetActive(true);
                player.SetScreenMode(ScreenMode.CYLINDER);
            }
            else 
            {
                mTargetScreen.SetActive(true);
                mSphereScreen.SetActive(false);
                player.SetScreenMode(ScreenMode.PLANE);
            }

        }

        if (GUI.Button(new Rect(150, 400 , 100, 80), "Get Thumbnail"))
        {
            print("start to get thumbnail....");
            // Asks for a 640×480 frame taken at 10,000 ms into FileName; clearing gotImage starts
            // the polling in Update.
            mediainfo.StartThumbnail(FileName, 10000, 640, 480);
            gotImage = false;
        }

        if (GUI.Button(new Rect(50, 400, 100, 80), "set volume"))
        {
            int volume;
            if (int.TryParse(mVolume, out volume))
            {
                player.SetVolume(volume);
            }
        }

        if (GUI.Button (new Rect (50, 480, 100, 80), "set display")) 
        {
			player.SetBrightness (brightness);
			player.SetChromaticity (saturation);
			player.SetContrast (contrast);

        }

        if(GUI.Button(new Rect(150, 480, 100, 80), "eye swap"))
        {
            // Flips the stored flag, then sends the new value to the player.
            if (eyeSwap)
            {
                eyeSwap = false;
            }
            else
            {
                eyeSwap = true;
            }
            player.SetEyeSwap(eyeSwap);
        }

        if(GUI.Button(new Rect(50, 560, 100, 80), "panel up"))
        {
            player.setPanelAvailable(true);
        }

        if(GUI.Button(new Rect(150, 560, 100, 80), "panel down "))
        {
            player.setPanelAvailable(false);
        }

        // The text fields are drawn after the buttons, so a value typed here is used by a button
        // on a later press.
        FileName = GUI.TextField(new Rect(200, 10, 300, 30), FileName, 300);
        FileName1 = GUI.TextField(new Rect(200, 40, 300, 30), FileName1, 300);

        mVolume = GUI.TextField(new Rect(600, 0, 30, 20), mVolume, 20);
        // The picture values round-trip through strings on every GUI call and reach the player
        // only when set display is pressed.
        int.TryParse(GUI.TextField(new Rect(640, 0, 30, 20), brightness.ToString(), 20), out brightness);
        int.TryParse(GUI.TextField(new Rect(680, 0, 30, 20), saturation.ToString(), 20), out saturation);
        int.TryParse(GUI.TextField(new Rect(720, 0, 30, 20), contrast.ToString(), 20), out contrast);

        GUI.Box(new Rect(850,  0, 50, 30), playTime);
        displayStreamInfo();
    }
}
