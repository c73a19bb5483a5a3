/*
 * Shows a 0–1 slider value as a whole percentage on the Text beside it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(Text))]
    public class ShowSliderValue : MonoBehaviour
    {

        Text _lbl;
        Text lbl
        {
            get
            {
                if (_lbl == null)
                {
                    _lbl = GetComponent<Text>();
                }
                return _lbl;
            }
        }

        public void UpdateLabel(float value)
        {


            // Rounds to the nearest integer, so 0.456 becomes "46"; no percent sign is added.
            lbl.text = Mathf.RoundToInt(value * 100).ToString();
        }


    }

}
