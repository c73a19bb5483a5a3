/* Stand-in for the device library videocodec (decoded audio for AudioPlayer/AudioTest): plain, no decoder, so no samples. */
#include <string.h>

/* The callers pass the diff by reference as double or int; it is left untouched. */
int native_getAudioData(float *buffer, int sample_length, int channels, void *diff)
{
    (void)channels; (void)diff;
    if (buffer != 0 && sample_length > 0) memset(buffer, 0, (size_t)sample_length * sizeof(float));
    return 0;
}

int native_getChannelData(float *buffer, int sample_length, int channel, void *diff)
{
    (void)channel; (void)diff;
    if (buffer != 0 && sample_length > 0) memset(buffer, 0, (size_t)sample_length * sizeof(float));
    return 0;
}
