/*
 * Passes the label text of a chosen suggestion button to the AutocompleteWordPicker above it,
 * which puts that text in place of the word being typed.
 */
using UnityEngine;

public class AddCorrectWord : MonoBehaviour {

    private AutocompleteWordPicker wordPicker;

    // Use this for initialization
    void Start () {
        this.wordPicker = gameObject.GetComponentInParent<AutocompleteWordPicker>();
    }

    /**
     * Called when a physical button on the object is triggered
     */
    public void WordChosen()
    {
        this.wordPicker.ReplaceWord(gameObject.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }	
}
