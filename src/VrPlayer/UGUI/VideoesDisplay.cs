/*
 * Fills a looping list with every path in EnvironmentVariable.allVideos when the panel is shown,
 * and reloads only when the list's item count differs from the source's.
 */
using UnityEngine;
using VrPlayer.Library;
using VrPlayer.Views;
using VrPlayer.DatabaseHelper;
using System.Collections.Generic;
using VrPlayer.Environment;
using UnityEngine.UI;
using VrPlayer.PlayController;

/// <summary>
/// This non-generic subclass gives the generic list a concrete component type that can sit on a
/// GameObject and be found by GetComponentInChildren.
/// </summary>
public class VideoDisplayContent : VrPlayer.UGUI.UILoopContent<VrPlayer.UGUI.VideoItemHandler>
{
	
}

namespace VrPlayer.UGUI
{
    public class VideoesDisplay : MonoBehaviour
    {

        //当前视频
        public string[] contents;


        //地址
        const string addressStr= "Address";

        public Text addressContext;

        //内容管理
        VideoDisplayContent contentTask;

        

        // Use this for initialization
        void Awake()
        {
            contentTask = GetComponentInChildren<VideoDisplayContent>();

            if(contentTask==null)
            {
                LogManager.Error("contentTask == null");
            }

   
            addressContext = transform.Find(addressStr).GetComponentInChildren<Text>();
            
        }

        void OnEnable()
        {
            // Only the counts are compared: 12 stored videos against 12 items skips the reload
            // even if the paths differ.
            if(EnvironmentVariable.allVideos.Count != contentTask.count)
            {
                OnRefreshItem(EnvironmentVariable.allVideos.ToArray());
            }
        }


        void OnRefreshItem(string[] contents)
        {

            // Existing items are unloaded first, so a null or empty array leaves the list empty.
            if (contentTask.count > 0)
            {
                contentTask.UnloadData();
            }

            //刷新数据源
            if (contents != null)
            {
                // The array is cloned, so the contents field keeps its own copy.
                this.contents = (string[])contents.Clone();

                List<string> videoList = new List<string>(contents);

                if(videoList.Count>0)
                {
                    contentTask.LoadData(videoList);
                }
            }
        }
	}
}
