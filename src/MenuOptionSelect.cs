using UnityEngine;

public class MenuOptionSelect : MonoBehaviour {

    private const string videoStr = "Video";
    private const string localStr = "Local";

    void Start() {
        Transform video = transform.Find(videoStr);
        Transform local = transform.Find(localStr);
        bool param = true;
        video.gameObject.SetActive(param);
        local.gameObject.SetActive(!param);
    }
}
