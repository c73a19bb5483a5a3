/*
 * Logs sample output from SimpleJsonWrapper at startup: a super-sampling update, the supported
 * languages, and the English language JSON with its `factorySetting` entry.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using VrPlayer.Front;

public class JsonNetSampleTest : MonoBehaviour
{
    void Start()
    {
        // sample json object
        string context = SimpleJsonWrapper.UpdateSuperSampling(0.8f);
        print("context = " + context);
      
        string[] langs = SimpleJsonWrapper.GetSupportLanguages();
        foreach(string lang in langs)
        {
            Debug.Log("-------- lang = " + lang);
        }

        JObject jo = SimpleJsonWrapper.GetLanguageJson(LanguageType.English);
        Debug.Log(" jo = " + jo);
        Debug.Log(" language[factorySetting] = " + jo["factorySetting"]);
    }
}
