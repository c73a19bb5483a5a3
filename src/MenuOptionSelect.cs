/*
 * Shows the child named Video and hides the child named Local when the component starts.
 */
using UnityEngine;

public class MenuOptionSelect : MonoBehaviour {

    private const string videoStr = "Video";
    private const string localStr = "Local";

    void Start() {
        Transform video = transform.Find(videoStr);
        Transform local = transform.Find(localStr);
        video.gameObject.SetActive(true);
        local.gameObject.SetActive(false);
    }
}
