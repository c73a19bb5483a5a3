/* Stand-in for the device library native_media (the video texture and render-event plugin of AndroidMediaPlayer): plain, no GPU work. */
#include <stdint.h>

static unsigned int s_next_texture = 1;
static int s_last_event = 0;
static int s_fbo_texture = 0, s_fbo_width = 0, s_fbo_height = 0;
static int s_graphics_width = 0, s_graphics_height = 0;

static void on_render_event(int event_id) { s_last_event = event_id; }

int logtest(void) { return 0; }
unsigned int GenTexturePtr(int width, int height) { (void)width; (void)height; return s_next_texture++; }
unsigned int ModifyTexture(unsigned int texture_id, const unsigned char *data, int width, int height) { (void)data; (void)width; (void)height; return texture_id; }
void *GetRenderEventFunc(void) { return (void *)&on_render_event; }
void NativeSetupGraphics(int width, int height) { s_graphics_width = width; s_graphics_height = height; }
void NativeRenderFrame(void) { }
void NativeSetupTexture(void) { }
void NativeSetupFBO(int texture_id, int width, int height) { s_fbo_texture = texture_id; s_fbo_width = width; s_fbo_height = height; }
