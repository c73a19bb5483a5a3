/* Stand-in for the device library native_media (the video texture and render-event plugin of AndroidMediaPlayer): plain, no GPU work. */
#include <stdint.h>

static unsigned int s_next_texture = 1;

static void on_render_event(int event_id) { (void)event_id; }

int logtest(void) { return 0; }
unsigned int GenTexturePtr(int width, int height) { (void)width; (void)height; return s_next_texture++; }
unsigned int ModifyTexture(unsigned int texture_id, const unsigned char *data, int width, int height) { (void)data; (void)width; (void)height; return texture_id; }
void *GetRenderEventFunc(void) { return (void *)&on_render_event; }
void NativeSetupGraphics(int width, int height) { (void)width; (void)height; }
void NativeRenderFrame(void) { }
void NativeSetupTexture(void) { }
void NativeSetupFBO(int texture_id, int width, int height) { (void)texture_id; (void)width; (void)height; }
