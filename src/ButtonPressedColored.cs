/*
 * Swaps the tint of the Image on the same object between pressed and normal while a pointer is
 * held on it, and resets it on disable so a button hidden mid-press does not stay tinted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPressedColored : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
{
	UnityEngine.UI.Image target;

	public Color pressed = new Color (200 / 255.0f, 200 / 255.0f, 1f, 1f);
	public Color normal = Color.white;

	public virtual void Awake()
	{
		target = GetComponent<UnityEngine.UI.Image> ();
	}

	public virtual void OnPointerDown (UnityEngine.EventSystems.PointerEventData eventData)
	{
		target.color = pressed;
	}

	public virtual void OnPointerUp (UnityEngine.EventSystems.PointerEventData eventData)
	{
		target.color = normal;
	}

	public virtual void OnDisable()
	{
		target.color = normal;
	}
}
