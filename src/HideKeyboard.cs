/*
 * Releases the registered input-method callback whenever this component gets disabled.
 */
using UnityEngine;

using VrPlayer.Input;
public class HideKeyboard: MonoBehaviour
{
    void OnDisable()
    {
        InputMethodManager.m_Instance.UnRegisterInputCb();
    }
}
