/*
 * Renders this object's camera a second time each frame into a temporary render texture, shown as
 * the main texture of `target`'s material. Update swaps in the texture, a full viewport and, if
 * needed, a solid black clear, then renders once and puts every swapped setting back.
 */
using UnityEngine;

public class CameraRenderTest : MonoBehaviour
{
    RenderTexture _target;
    Camera _camera;
    public GameObject target;

    // Use this for initialization
    void Start()
    {
        _camera = GetComponent<Camera>();
        int width = Mathf.FloorToInt(_camera.pixelRect.width);
        int height = Mathf.FloorToInt(_camera.pixelRect.height);
        print("Camera width = " + width + " height = " + height);
        // Sized from the camera's pixel rect at Start, with a 24-bit depth buffer; later resizes
        // are not followed.
        _target = RenderTexture.GetTemporary(width, height, 24,
            RenderTextureFormat.Default, RenderTextureReadWrite.Default);
        _target.Create();
        _target.name = "RenderTarget";

        target.GetComponent<Renderer>().material.mainTexture = _target;
    }

    // Update is called once per frame
    void Update()
    {
        RenderTexture targetTex = _camera.targetTexture;
        _camera.targetTexture = _target;
        Rect rt = _camera.rect;
        
        CameraClearFlags flags = _camera.clearFlags;
        Color color = _camera.backgroundColor;
        bool fixup = false;
        // With these clear modes the colour buffer would keep old contents, so a black clear is
        // forced for this render only.
        if (_camera.clearFlags == CameraClearFlags.Nothing || _camera.clearFlags == CameraClearFlags.Depth)
        {
            fixup = true;
            _camera.clearFlags = CameraClearFlags.SolidColor;
            _camera.backgroundColor = Color.black;
        }

        // Forces the whole texture to be drawn, whatever viewport the camera normally uses.
        _camera.rect = new Rect(0,0,1,1);
        _camera.Render();
        _camera.rect = rt;

        if (fixup)
        {
            _camera.clearFlags = flags;
            _camera.backgroundColor = color;
        }
        _camera.targetTexture = targetTex;

        // Resets Unity's cached graphics state after the manual render.
        GL.InvalidateState();
    }
}
