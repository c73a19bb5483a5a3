// The start: builds the scene in code, adds the entitlement check and runs the frame loop in real time until Application.Quit.
// As the host it also stands for the headset's screen and pointer: it prints which panel or view is shown, and each line
// read from the standard input names a shown object that the user points at and clicks (e.g. "German", then "GoToNext").
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.Environment;
using VrPlayer.SDK;
using VrPlayer.Views;

namespace VrPlayer.Example
{
    public static class Program
    {
        public static void Main()
        {
            // Unity's log shows where an exception came from; so does this host's.
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                if (type == LogType.Exception)
                {
                    System.Console.WriteLine(stackTrace);
                }
            };
            System.Console.WriteLine("[Host] data folder: " + Application.persistentDataPath);
            SceneBuilder.Build();
            System.Console.WriteLine("[Host] videos on the device: " + EnvironmentVariable.allVideos.Count);

            GameObject check = new GameObject("OculusEntitlementCheck");
            check.SetActive(false);
            GameObject notice = new GameObject("ExtraNotice", typeof(RectTransform));
            notice.transform.SetParent(check.transform, false);
            notice.SetActive(false);
            notice.AddComponent<Text>();
            check.AddComponent<OculusEntitlementCheck>().extraNotice = notice;
            check.SetActive(true);

            ConcurrentQueue<string> clicks = new ConcurrentQueue<string>();
            new Thread(() =>
            {
                string line;
                while ((line = System.Console.ReadLine()) != null)
                {
                    clicks.Enqueue(line.Trim());
                }
            }) { IsBackground = true }.Start();

            const float frame = 1f / 60f;
            Stopwatch clock = Stopwatch.StartNew();
            long frames = 0;
            string[] shown = new string[3];
            while (!EngineHost.QuitRequested)
            {
                EngineHost.RunFrame(frame);
                frames++;
                Report(shown, 0, "view", ViewRoot.GetCurrentUiName());
                Report(shown, 1, "panel", SceneBuilder.LanguageSetting.activeInHierarchy ? "language"
                    : SceneBuilder.DownloadSetting.activeInHierarchy ? "download folder" : "");
                Report(shown, 2, "notice", notice.activeInHierarchy ? notice.GetComponent<Text>().text : "");
                string name;
                if (frames % 30 == 0 && Time.time > 1f && clicks.TryDequeue(out name))
                {
                    Click(name);
                }
                int wait = (int)(frames * frame * 1000 - clock.ElapsedMilliseconds);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
            System.Console.WriteLine("[Host] quit");
        }

        private static void Report(string[] shown, int index, string what, string now)
        {
            if (now != (shown[index] ?? ""))
            {
                System.Console.WriteLine("[Host] " + what + (now.Length == 0 ? " hidden" : " shown: " + now));
            }
            shown[index] = now;
        }

        // The pointer's press, release and click on the shown object of that name (a drop ends a press on a list item); after
        // the press the event names the object as the pressed one, as Unity's input module does (the settings' lists read it).
        public static void Click(string name)
        {
            GameObject target = GameObject.Find(name);
            System.Console.WriteLine("[Host] click " + name + (target == null ? ": not shown" : ""));
            if (target != null)
            {
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                ExecuteEvents.Execute(target, pointer, ExecuteEvents.pointerDownHandler);
                pointer.pointerPress = target;
                ExecuteEvents.Execute(target, pointer, ExecuteEvents.pointerUpHandler);
                ExecuteEvents.Execute(target, pointer, ExecuteEvents.pointerClickHandler);
                ExecuteEvents.Execute(target, pointer, ExecuteEvents.dropHandler);
            }
        }
    }
}
