/*
 * Runs one format conversion when the scene starts. A fixed source video is converted to MP4 in a
 * destination folder under a set output name, with encryption on and temporary files kept. The two
 * log lines mark the start of the Convert call and its return.
 */
using UnityEngine;
using VrPlayer.Library;
using MELLEREX5.Common;

public class ThumbnailerExample : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        FormatConverter formatConvert = new FormatConverter();
        string sourcePath = @"Z:\user\VrMovies\three.mp4";
        string destPath = @"Z:\user\VrMovies\destPath\";
        string destName = "three_mp4";

        FormatConverter.VideoType type = FormatConverter.VideoType.MP4;
        bool encrypt = true;
        bool isDeleteTemp = false;
        LogManager.Debug(" -------- start converter ------");
        formatConvert.Convert(sourcePath, destPath, destName, type, encrypt, isDeleteTemp);
        LogManager.Debug(" -------- end converter ------");

    }
}
