/*
 * Shows frames from the native libcefcom browser on a renderer's texture. Start creates a 1280x720
 * RGBA32 texture on mTarget's renderer, or on this object's own if mTarget is unset. While
 * rendering is enabled, Update pulls raw pixels into m_imageData every other frame and uploads
 * them when the call returns 0. GetTextureImage shrinks the last pulled frame to 480x240 and
 * encodes it as PNG.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace VrPlayer.Browser
{
    public class WindowsBrowser : MonoBehaviour
    {
        private const int mWidth = 1280;
        private const int mHeight = 720;
        private Texture2D m_PlaneTexture;
        public GameObject mTarget;
        private Renderer mTargetRenderer;

        private int shortcutWidth = 480;
        private int shortcutHeight = 240;
        private Texture2D m_ShortCutTexture;
        /// <summary>
        /// 1280 * 720 * 4 = 3,686,400 bytes. This matches the RGBA32 texture size that
        /// LoadRawTextureData expects.
        /// </summary>
        private byte[] m_imageData = new byte[mWidth * mHeight * 4];
        private byte[] shortcutImage;
        private bool RendererRunning;

        void Start()
        {

            m_PlaneTexture = new Texture2D(mWidth, mHeight, TextureFormat.RGBA32, false);

            if (mTarget != null)
            {
                mTargetRenderer = mTarget.GetComponent<Renderer>();
            }
            else
            {
                mTargetRenderer = GetComponent<Renderer>();
            }

            mTargetRenderer.material.mainTexture = m_PlaneTexture;

            shortcutImage = new byte[shortcutWidth * shortcutHeight * 4];
            m_ShortCutTexture = new Texture2D(shortcutWidth, shortcutHeight, TextureFormat.RGBA32, false);
        }

        void Update()
        {
            // Only even frames are polled; a non-zero return leaves the texture showing the
            // previous frame.
            if (RendererRunning && Time.frameCount % 2 == 0 && browser_get_image(m_imageData) == 0)
            {
                m_PlaneTexture.LoadRawTextureData(m_imageData);
                m_PlaneTexture.Apply();
            }
        }

        /// <summary>
        /// Nearest-neighbour scaling by truncation keeps every source index in range. Example,
        /// 1280x720 to 480x240: dstX 3 maps to (int)(3 * 2.667) = 8 and dstY 1 maps to (int)(1 *
        /// 3.0) = 3.
        /// </summary>
        private void ImageScale(int dstW, int dstH, int srcW, int srcH, byte[] src, ref byte[] dst)
        {
            float WidthRate = (float)srcW / dstW;
            float HeightRate = (float)srcH / dstH;

            for (int dstY = 0; dstY < dstH; ++dstY)
            {
                int srcCurrRow = (int)(dstY * HeightRate);
                for (int dstX = 0; dstX < dstW; ++dstX)
                {
                    int srcCurrColumn = (int)(dstX * WidthRate);

                    int srcIndex = (srcCurrRow * srcW + srcCurrColumn) * 4;	////src[x+y*stride]
                    int dstIndex = (dstY * dstW + dstX) * 4;
                    dst[dstIndex] = src[srcIndex];
                    dst[dstIndex + 1] = src[srcIndex + 1];
                    dst[dstIndex + 2] = src[srcIndex + 2];
                    dst[dstIndex + 3] = src[srcIndex + 3];
                }
            }
        }

        /// <summary>
        /// Uses whatever frame was last pulled, even while rendering is disabled; before any pull
        /// the buffer is all zero bytes.
        /// </summary>
        public byte[] GetTextureImage()
        {
            ImageScale(shortcutWidth, shortcutHeight, mWidth, mHeight, m_imageData, ref shortcutImage);
            m_ShortCutTexture.LoadRawTextureData(shortcutImage);
            m_ShortCutTexture.Apply();
            return m_ShortCutTexture.EncodeToPNG();
        }

        private void OnDestroy()
        {
            m_PlaneTexture = null;
        }

        public void EnableRenderer()
        {
            RendererRunning = true;
        }

        public void DisableRenderer()
        {
            RendererRunning = false;
        }

        /// <summary>
        /// Fills the given RGBA buffer; Update uploads it only when the call returns 0.
        /// </summary>
        [DllImport("libcefcom", EntryPoint = "browser_get_image")]
        private static extern int browser_get_image(byte[] image);
    }
}
