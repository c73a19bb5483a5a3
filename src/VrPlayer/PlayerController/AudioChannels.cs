// Channel layouts that the speaker set-up hands to PlayControl/Player.SetAudioSpeaker as its channelNum.

/// <summary>
/// Channel counts of the media's audio: AV2 is a two-channel (stereo) source.
/// </summary>
public static class MediaType
{
    public const int AV2 = 2;
}

/// <summary>
/// Speaker roles given as a channel count: a centre speaker plays one (mixed-down) channel.
/// </summary>
public static class Speaker
{
    public const int CENTER = 1;
}
