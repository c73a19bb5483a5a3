/* Stand-in for the desktop library libcefcom (the CEF browser of BrowserTest/WindowsBrowser): plain; it keeps the URL asked and answers empty. */
#include <string.h>

static char s_url[2048];
static int s_show = 0;

static int copy_out(char *target, const char *text)
{
    if (target == 0) return 0;
    strcpy(target, text);
    return text[0] != 0;
}

void browser_init(int width, int height) { (void)width; (void)height; }
int browser_load_url(const char *url) { strncpy(s_url, url ? url : "", sizeof s_url - 1); s_url[sizeof s_url - 1] = 0; return 0; }
void browser_realease(void) { s_url[0] = 0; }
int browser_init_client(void) { return 0; }
int browser_exit(void) { return 0; }
int browser_get_image(unsigned char *image) { (void)image; return 0; }
int browser_sendMouseEvnet(int event_type, int param) { (void)event_type; (void)param; return 0; }
int browser_sendKeyEvent(int key, int type) { (void)key; (void)type; return 0; }
int browser_goback(void) { return 0; }
int browser_goforward(void) { return 0; }
int browser_stopload(void) { return 0; }
int browser_reload(void) { return 0; }
int browser_isFocusOnEditer(int *is_editer, char *value) { if (is_editer) *is_editer = 0; copy_out(value, ""); return 0; }
int browser_getDownloadUrl(char *download_url, char *suggested_name) { copy_out(download_url, ""); copy_out(suggested_name, ""); return 0; }
int browser_getUrl(char *url) { return copy_out(url, s_url); }
int browser_getTitle(char *title) { copy_out(title, ""); return 0; }
int browser_getFavicon(unsigned char *image, int *width, int *height) { (void)image; if (width) *width = 0; if (height) *height = 0; return 0; }
int browser_getLoadStatus(void) { return 0; }
void browser_showWindow(int show) { s_show = show; }
int browser_isWindowFocus(int *is_show) { if (is_show) *is_show = s_show; return s_show; }
