/*
 * Drives an Android browser drawn on a plane: it forwards the first touch as browser touch events
 * and polls for a favicon to show as a texture. Every 20 frames it polls for a download and starts
 * it into Movies. IMGUI buttons open, load, navigate and edit text in the browser.
 */
using UnityEngine;

using VrPlayer.Browser;

public class AndroidBrowserTest : MonoBehaviour {
 AndroidBrowserImpl mBrowser;
 public string mUrl;

 int touchStatus = 0; // 0-none 1-pressed
 public GameObject mPlane;
 float lastx;
 float lasty;

 /// <summary>
 /// A fixed screen size scales the touches; it is not read from the device.
 /// </summary>
 int screenWidth = 1920;
 int screenHeight = 1080;

 public GameObject targetIcon;
 Texture2D textureIcon;

 AndroidDownload downItem;

 string url;
 string filename;

 long downloadId = 0;

 int  cnt = 0; 

 // Use this for initialization
 void Start () {
  mBrowser = new AndroidBrowserImpl(mPlane);

  mBrowser.SetPlaneTarget(mPlane);

  print("Android browser  = " + mBrowser);

 }
 // Update is called once per frame
 void Update () {
  int action = 0;

  cnt++;

  if(Input.touchCount > 0)
  {
   Touch touch = Input.GetTouch(0);
   // Touches in the left 320 pixels are ignored. The rest map onto a 1280 by 720 page, with y
   // flipped because touch y grows upward: a touch at 1120, 540 becomes 640, 360.
   if(touch.position.x > 320)
   {   
    // Action 0 goes out on the first touched frame and 2 while the touch is held; 1, the release,
    // is sent once all touches end, at the last mapped point.
    if(touchStatus == 0){
     touchStatus = 1; // pressed set
     action = 0;
    } else {
     action = 2;
    }

    lastx = (touch.position.x - 320)*1280 / (screenWidth - 320);
    lasty = 720 - touch.position.y * 720 / screenHeight;

    mBrowser.TouchEvnet(action, lastx, lasty);
   }
  }
  else
  {   if(touchStatus == 1)
   {
    touchStatus = 0;
    action = 1;
    mBrowser.TouchEvnet(action, lastx, lasty);
   } 

  }
  
  
  byte[] faviconData;
  int width = 0;
  int height = 0;
  
  if(mBrowser.GetFavIcon(out faviconData, ref width, ref height))
  {
   print("get website icon, width = " + width + " height = " + height + " data len = " + faviconData.Length);
   if(textureIcon != null)
   {
    Destroy(textureIcon);
   }
   // Replaces the previous icon texture; for ARGB32 the raw bytes must be width * height * 4 long.
   textureIcon = new Texture2D(width, height, TextureFormat.ARGB32, false);
   textureIcon.LoadRawTextureData(faviconData);
   textureIcon.Apply();
   targetIcon.GetComponent<Renderer>().material.mainTexture = textureIcon;
  }
  
  
        // Downloads are polled every 20 frames rather than every frame.
        if(cnt % 20 == 0)
        {
   if(mBrowser.GetDownload(out url, out filename))
   {
    print("get download: filename = " + filename);
    downItem = new AndroidDownload(url, "Movies/" + filename,null);
    downItem.Download_Restart();
   } 
  }  
 }

 void OnGUI()
 {
  if(GUI.Button(new Rect(50, 0, 100, 80), "Open"))
  {
   mBrowser.OpenBrowser();
  }
  if(GUI.Button(new Rect(50, 80, 100, 80), "Load"))
  {
   mBrowser.LoadUrl(mUrl);
  }
  if(GUI.Button(new Rect(50, 160, 100, 80), "Close"))
  {
   mBrowser.CloseBrowser();
  }
  if(GUI.Button(new Rect(50, 240, 100, 80), "Stop"))
  {
   mBrowser.StopLoad();
  }
  if(GUI.Button(new Rect(50,320, 100, 80), "Back"))
  {
   mBrowser.GoBack();
  }
  if(GUI.Button(new Rect(150, 0, 100, 80), "Forward"))
  {
   mBrowser.GoForward();
  }
  if(GUI.Button(new Rect(150, 80, 100, 80), "set text"))
  {
   mBrowser.InputText("abc");
  }
   if(GUI.Button(new Rect(150, 160, 100, 80), "del text"))
  {
   mBrowser.DeleteText(1,0);
  }
  
  if(GUI.Button(new Rect(150, 240, 100, 80), "Download"))
  {
  }
  
  mUrl = GUI.TextField(new Rect(300, 10, 300, 30), mUrl, 300);
 }

 
}
