/*
 * Reads, formats and edits JSON with Json.NET for the player. Localization data (supported
 * languages, per-language strings and per-language codec lists) comes from Unity resources through
 * GetJsonContext with bundle set. The SteamVR settings file is read from disk, under the path
 * returned for the Steam process, and UpdateSuperSampling writes it back. GetSteamVRSetting and
 * UpdateSuperSampling each build that file path themselves, and TryGetArray feeds GetCodecType.
 * Nothing is cached, so each call loads and parses its source again.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VrPlayer.DatabaseHelper;
using VrPlayer.Library;
using VrPlayer.Front;

/// <summary>
/// Wrapper for Json operation currently using third party software -- Json.Net
/// https://www.newtonsoft.com/json
/// Custom the code for VR Player
/// </summary>
public class SimpleJsonWrapper
{
    const string STEAM_PROCESS_NAME = "Steam";
    /// <summary>
    /// The relative path is written with backslashes and then converted to the platform separator,
    /// so appending it to the returned process path gives a valid path on any OS.
    /// </summary>
    static readonly string STEAM_VR_SETTINGS_LOCATION = @"\config\steamvr.vrsettings".Replace('\\', Path.DirectorySeparatorChar);
    const string STEAM_VR_SUPER_SAMPLING = "renderTargetMultiplier";
    const string steamVrStr = "steamvr";
    const string codeclocalization = "Codec/CodecType";
    const string languagelocalization = "Localization/Language";

    /// <summary>
    /// Pretty-prints JSON by deserializing it into an object graph and serializing that back with
    /// four-space indentation. When deserialization yields null, the input string is returned
    /// unchanged.
    /// </summary>
    public static string ConvertJsonString(string str)
    {
        //格式化json字符串
        var serializer = new JsonSerializer();
        TextReader trd = new StringReader(str);
        var reader = new JsonTextReader(trd);
        object parsed = serializer.Deserialize(reader);
        if (parsed != null)
        {
            StringWriter textWriter = new StringWriter();
            JsonTextWriter jsonWriter = new JsonTextWriter(textWriter)
            {
                Formatting = Newtonsoft.Json.Formatting.Indented,
                Indentation = 4,
                IndentChar = ' '
            };
            serializer.Serialize(jsonWriter, parsed);
            return textWriter.ToString();
        }
        else
        {
            return str;
        }
    }

    /// <summary>
    /// Returns null when the settings file does not exist, otherwise the parsed file. A file whose
    /// text is not a JSON object makes JObject.Parse throw.
    /// </summary>
    public static JObject GetSteamVRSetting()
    {
        string filePath;
        JObject json = null;


        filePath = Library.GetProcessPath(STEAM_PROCESS_NAME) + STEAM_VR_SETTINGS_LOCATION;

        if (File.Exists(filePath))
        {
            json = GetJsonContext(filePath, false);
        }

        return json;
    }

    /// <summary>
    /// Sets steamvr.renderTargetMultiplier to value and writes the whole document back. It returns
    /// the written text, or an empty string when the settings file is missing. For example, 1.5
    /// puts "renderTargetMultiplier": 1.5 inside the steamvr object, creating that object if it is
    /// absent, and keeps every other setting.
    /// </summary>
    public static string UpdateSuperSampling(double value)
    {
        string filePath;
        string str = string.Empty;
        JObject json;

        filePath = Library.GetProcessPath(STEAM_PROCESS_NAME) + STEAM_VR_SETTINGS_LOCATION;

        json = GetSteamVRSetting();

        if(json == null)
        {
            return str;
        }

        IDictionary<string, JToken> properties = json;

        // An existing steamvr entry must be a JSON object, or the cast throws.
        if (properties.Keys.Contains(steamVrStr))
        {
            JObject steamVRJson;
            steamVRJson = (JObject)json[steamVrStr];
            steamVRJson[STEAM_VR_SUPER_SAMPLING] = new JValue(value);
        }

        else
        {
            JObject newObj = new JObject();
            newObj.Add(STEAM_VR_SUPER_SAMPLING, new JValue(value));
            json.Add(steamVrStr, newObj);
        }

        str = json.ToString();

        // OpenWrite does not truncate an existing file, so SetLength(0) clears it first; otherwise
        // a shorter new text would leave the tail of the old file after it.
        var file = File.OpenWrite(filePath);
        file.SetLength(0);
        byte[] buffer = Encoding.Default.GetBytes(str);
        file.Write(buffer, 0, buffer.Length);
        file.Close();


        return str;
    }

    /// <summary>
    /// Lists the top-level keys of the language resource, one per supported language.
    /// </summary>
    public static string[] GetSupportLanguages()
    {
        JObject json;

        json = GetJsonContext(languagelocalization, true);

        IDictionary<string, JToken> properties = json;

        return new List<string>(properties.Keys).ToArray();
    }

    /// <summary>
    /// Looks up the entry named by the enum value's name, which must match exactly. Returns null
    /// when the entry is absent; the cast throws if the entry is not an object.
    /// </summary>
    public static JObject GetLanguageJson(LanguageType language)
    {
        JObject json;
        string languageName = language.ToString();

        json = GetJsonContext(languagelocalization, true);

        if(((IDictionary<string, JToken>)json).ContainsKey(languageName))
        {
            return (JObject)json[languageName];
        }

        return null;
    }



    /// <summary>
    /// Parses a top-level JSON object either from a Unity Resources TextAsset (bundle true, path
    /// given without extension) or from a file on disk. A missing resource gives a null asset, and
    /// text that is not a JSON object makes JObject.Parse throw.
    /// </summary>
    public static JObject GetJsonContext(string path, bool bundle)
    {
        string jsonText = string.Empty;

        if (bundle)
        {
            TextAsset asset = Resources.Load<TextAsset>(string.Format("{0}", path));
            jsonText = asset.text;
        }
        else
        {
            var file = File.OpenRead(path);
            long size = file.Length;
            byte[] buffer = new byte[size];
            // A single Read may return fewer bytes than requested. A short read is only logged and
            // not retried.
            int len = file.Read(buffer, 0, (int)size);
            if (len != file.Length)
            {
                Debug.LogFormat("size = {0} length = {1}", len, size);
            }
            file.Close();
            jsonText = Encoding.Default.GetString(buffer);
        }

        return JObject.Parse(jsonText);
    }

    /// <summary>
    /// Returns the language keys of the codec resource in document order.
    /// </summary>
    public static List<string> GetCodecAllLanguages()
    {
        JObject json;

        json = GetJsonContext(codeclocalization, true);

        IDictionary<string, JToken> properties = json;

        return new List<string>(properties.Keys);
    }

    /// <summary>
    /// Finds the codec array for a language by the enum's name. Returns false, with array null,
    /// when no key matches, and throws if the value is not an array.
    /// </summary>
    public static bool TryGetArray(LanguageType language, out JArray array)
    {
        JObject codecJson;
        string languageStr = language.ToString();

        codecJson = GetJsonContext(codeclocalization, true);
        bool result = false;

        array = null;
        
        IDictionary<string, JToken> properties = codecJson;

        if (properties.ContainsKey(languageStr))
        {
            array = (JArray)codecJson[languageStr];
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Copies the language's codec array into a string array using the explicit string conversion
    /// on each element. Returns null when the language has no entry.
    /// </summary>
    public static string[] GetCodecType(LanguageType language)
    {
        JArray carray;
        string[] codecarray = null;
        int length = 0;

        if (TryGetArray(language, out carray))
        {
            length = carray.Count;
            codecarray = new string[length];
            for (int i = 0; i < length; i++)
            {
                codecarray[i] = (string)carray[i];
            }
        }

        return codecarray;
    }

}
