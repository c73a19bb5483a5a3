/*
 * Extends the UI input field with helpers that the word prediction uses to append, replace and
 * delete text at the end. It underlines the predicted part through the required
 * InputFieldUnderline component. Each edit moves the caret to the end by a coroutine, and the
 * field activates itself two seconds after being enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using VrPlayer.Browser;
using VrPlayer.Input;

namespace VrPlayer.WordPrediction
{

 [RequireComponent(typeof(InputFieldUnderline))]
 public class TextFieldBehaviour : InputField
 {
  public NGramGenerator NGramHandler;


  private InputFieldUnderline underline;
  private float m_SelectionAlpha;

  protected override void Awake()
  {
   base.Awake();
   underline = GetComponent<InputFieldUnderline>();
   m_SelectionAlpha = selectionColor.a;
  }

  protected override void OnEnable()
  {
   base.OnEnable();

   StartCoroutine(ActiveInputField());
  }

  protected override void OnDisable()
  {
   base.OnDisable();
   DeactivateInputField();
  }

  IEnumerator ActiveInputField()
  {
   yield return new WaitForSeconds(2f);

   ActivateInputField();
  }

  public void MoveCaretToEnd()
  {
   StartCoroutine(DisableHighlight());
  }

  public void AppendWord(string character)
  {
   text += character;

   MoveCaretToEnd();
  }

  public void ClearUnderline()
  {
   underline.ClearUnderline();
  }

  public void DrawUnderline(string context, string highlight)
  {
   underline.DrawUnderline(context, highlight);
  }

  /// <summary>
  /// Swaps the last newText.Length characters for newText, so "hello wox" with "wor" gives "hello
  /// wor"; text shorter than newText is left unchanged.
  /// </summary>
  public void ReplaceAtEnd(string newText)
  {
   string resultText = this.text;
   int replaceLen = newText.Length;
   int removeAt = 0;
   if (resultText.Length >= replaceLen)
   {
    removeAt = resultText.Length - replaceLen;
    resultText = resultText.Remove(removeAt, replaceLen);
    resultText += newText;
    this.text = resultText;

    MoveCaretToEnd();
   }
  }

  /// <summary>
  /// Deletes count characters from the end. A count longer than the text does nothing, and an empty
  /// field sends the backspace to the browser instead.
  /// </summary>
  public void Backspace(int count = 1)
  {
   if (text.Length > 0)
   {
    int removeAt = text.Length - count;
    if (removeAt >= 0)
    {
     this.text = text.Substring(0, removeAt);

     MoveCaretToEnd();
    }
   }
   else
   {
    BrowserBase.instance.Browser_SendBackspace();
   }
   
  }

  /// <summary>
  /// Hides the selection colour for one frame while the caret moves to the end, then sets its alpha
  /// back to the field's own and refocuses the field.
  /// </summary>
  IEnumerator DisableHighlight()
  {
   Color highlightColor = this.selectionColor;
   highlightColor.a = 0f;
   this.selectionColor = highlightColor;

   yield return null;

   MoveTextEnd(true);
   caretPosition = text.Length;
   selectionFocusPosition = caretPosition;

   highlightColor.a = m_SelectionAlpha;
   this.selectionColor = highlightColor;
   ActivateInputField();
  }
 }

}
