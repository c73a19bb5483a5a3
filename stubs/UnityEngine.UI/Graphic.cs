// Stand-in for Unity UI graphics: CanvasRenderer, RectTransformUtility (UnityEngine) and Graphic, MaskableGraphic, Image.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Holds the tint that transitions put over a graphic's own colour (visible colour = Graphic.color * GetColor()).</summary>
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;

        public Color GetColor() { return m_Color; }

        public void SetColor(Color color) { m_Color = color; }
    }

    /// <summary>Maps screen points onto a RectTransform's plane: a ray from the camera (or straight ahead without one) meets the plane.</summary>
    public static class RectTransformUtility
    {
        private static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null)
            {
                return cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
            }
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(normal, ray.direction);
            if (Mathf.Abs(denom) < 1e-6f)
            {
                return false;
            }
            float dist = Vector3.Dot(normal, rect.position - ray.origin) / denom;
            if (dist < 0f)
            {
                return false;
            }
            worldPoint = ray.origin + ray.direction * dist;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 worldPoint;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(worldPoint);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>(); }
        }

        /// <summary>Sets the renderer tint at once (no tween).</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            var r = canvasRenderer;
            if (r == null)
            {
                return;
            }
            r.SetColor(useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, r.GetColor().a));
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled = 3 }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Type type = Type.Simple;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
