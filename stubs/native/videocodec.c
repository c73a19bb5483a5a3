/* Stand-in for the device library videocodec (decoded audio for AudioPlayer/AudioTest): plain, no decoder, so no samples. */
#include <string.h>

/* Fills the buffer with silence and reports no samples. */
static int no_samples(float *buffer, int sample_length)
{
    if (buffer != 0 && sample_length > 0) memset(buffer, 0, (size_t)sample_length * sizeof(float));
    return 0;
}

/* The callers pass the diff by reference as a double; it is left untouched. */
int native_getAudioData(float *buffer, int sample_length, int channels, void *diff)
{
    (void)channels; (void)diff;
    return no_samples(buffer, sample_length);
}

int native_getChannelData(float *buffer, int sample_length, int channel, void *diff)
{
    (void)channel; (void)diff;
    return no_samples(buffer, sample_length);
}
