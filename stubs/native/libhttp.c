/* Stand-in for the desktop library libhttp (BrowserTest's downloads): plain; it ignores the proxy and starts nothing. */

void http_download_setProxy(const char *proxy_name) { (void)proxy_name; }
int browser_http_download(const char *url, const char *file_name, int *task_id) { (void)url; (void)file_name; if (task_id) *task_id = -1; return 0; }
void http_download_stop(int task_id) { (void)task_id; }
long long http_download_getFileSize(int task_id) { (void)task_id; return 0; }
long long http_download_getCompleSize(int task_id) { (void)task_id; return 0; }
