/*
 * Keeps a row of Text slots showing a window onto a list of predicted words, and writes a prefix
 * of the word in the centre slot into the text field. The constructor reorders the start of the
 * shared list so the first words sit in the middle and alternate outward, then centres them in the
 * slots. m_WordPos runs from leftOffset to rightOffset, so every word can be brought under the
 * centre slot. ShiftLeft and ShiftRight move it by one and rebuild the row through Append for
 * positions of zero or more, or through Insert for negative positions, which pad the left.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Input;

namespace VrPlayer.WordPrediction
{
 
 public class PredictWordDisplay
 {

  /// <summary>
  /// Scroll position, 0 after construction and kept within leftOffset..rightOffset by the shift
  /// methods; with 5 slots and 8 words, 0 shows words 0 to 4 and -2 puts word 0 in the centre slot.
  /// </summary>
  private int m_WordPos;
  /// <summary>
  /// Held by reference: initialise reorders the caller's list in place, and GetContextList returns
  /// this same list.
  /// </summary>
  private List<string> m_ContextList;
  private Text[] m_DisplayText;


  private TextFieldBehaviour inputText;

  public PredictWordDisplay(List<string> context, Text[] display, TextFieldBehaviour inputText)
  {
   m_ContextList = context;
   m_DisplayText = display;

   this.inputText = inputText;
   initialise();

   PrintContexts();

  }

  /// <summary>
  /// Both lengths read as 0 when their collection is null, so the offsets and shifts below treat a
  /// missing list or row as empty.
  /// </summary>
  private int contextLength { get { return m_ContextList != null ? m_ContextList.Count : 0; } }
  private int textLength { get { return m_DisplayText != null ? m_DisplayText.Length : 0; } }

  /// <summary>
  /// Centre slot index; the integer division already floors, so 5 slots give 2 and 4 slots also
  /// give 2.
  /// </summary>
  private int selectedPos { get { return (int)Mathf.Floor(textLength / 2); } }
  /// <summary>
  /// Lowest scroll position, minus half the shorter of row and list: 5 slots and 8 words give -2,
  /// and 5 slots and 3 words give -1.
  /// </summary>
  private int leftOffset { get { return -(int)Mathf.Floor(Mathf.Min(textLength, contextLength) / 2); } }
  /// <summary>
  /// Highest scroll position: 8 words with leftOffset -2 give 5, where Append shows words 5, 6, 7
  /// and two blanks, so word 7 is centred.
  /// </summary>
  private int rightOffset { get { return contextLength - 1 + leftOffset; } }

  /// <summary>
  /// The selected word is the text of the centre slot; with no slots it is empty.
  /// </summary>
  public string lightText
  {
   get {
    if (m_DisplayText != null)       {

     int len = textLength;
     if (selectedPos < len)
     {
      return m_DisplayText[selectedPos].text;
     }
     else if (len > 0)
     {
      return m_DisplayText[len - 1].text;
     }
    }
    
    return string.Empty;
   }
  }

  /// <summary>
  /// Builds the row for m_WordPos &gt;= 0 and returns null otherwise. It takes up to textLength
  /// words from m_WordPos, then pads blanks right and left so the selected word lands in the
  /// centre. With 5 slots and 3 words (leftOffset -1), position 0 takes words 0..2, and addAmt is 2
  /// - (2 - 1) = 1 blank on the right, with one more inserted on the left, giving blank, 0, 1,
  /// 2, blank; position 1 gives blank, 1, 2, blank, blank.
  /// </summary>
  List<string> Append()
  {
   int dispJump = 0;
   List<string> contexts = null;

   if (m_WordPos >= 0)
   {
    dispJump = Mathf.Min(contextLength - m_WordPos, textLength);
    contexts = m_ContextList.GetRange(m_WordPos, dispJump);
    int addAmt = dispJump < textLength ? textLength - dispJump : 0;
    // Holds when half the list is less than the centre index, as with 3 words in 5 slots; fewer
    // blanks then go right and the loop below fills the rest on the left.
    if (Mathf.Abs(leftOffset) < selectedPos)
    {
     addAmt -= (selectedPos - Mathf.Abs(leftOffset));
    }
    for (int i = 0; i < addAmt; i++)
     contexts.Add(string.Empty);

    while (contexts.Count < textLength)
    {
     contexts.Insert(0, string.Empty);
    }    
   }

   return contexts;
  }

  /// <summary>
  /// Mirror of Append for negative positions, returning null otherwise: it takes the first
  /// textLength + m_WordPos words and puts blanks on the left, so position -2 with 5 slots and 8
  /// words gives blank, blank, 0, 1, 2 with word 0 centred.
  /// </summary>
  List<string> Insert()
  {
   int dispJump = 0;
   List<string> contexts = null;

   if (m_WordPos < 0)
   {
    dispJump = Mathf.Min(textLength + m_WordPos, contextLength);
    contexts = m_ContextList.GetRange(0, dispJump);
    int addAmt = dispJump < textLength ? textLength - dispJump : 0;
    // Holds when the whole list is taken, as with 3 words in 5 slots where rightOffset is 1; at
    // position -1, addAmt stays 2 - (2 - 1 - 1) = 2.
    if (dispJump == contextLength)
    {
     addAmt -= (selectedPos - rightOffset + m_WordPos);
    }
    for (int i = 0; i < addAmt; i++)
     contexts.Insert(0, string.Empty);

    while (contexts.Count < textLength)
    {
     contexts.Add(string.Empty);
    }
   }

   return contexts;
  }

  /// <summary>
  /// Moves the selection one word right, up to rightOffset; an empty list leaves everything
  /// unchanged.
  /// </summary>
  public void ShiftRight()
  {
   if (contextLength > 0 && m_WordPos < rightOffset)
   {
    m_WordPos++;
    List<string> contexts;
    // Positions of zero or more are built by Append, negative ones by Insert.
    if (m_WordPos >= 0)
    {
     contexts = Append();
     DisplayText(contexts);
    }
    else
    {
     if (m_WordPos >= leftOffset)
     {
      if (m_WordPos >= 0)
      {
       contexts = Append();
      }
      else
      {
       contexts = Insert();
      }      
      DisplayText(contexts);
     }           
    }
    PrintContexts();
  
   }
  }

  /// <summary>
  /// Moves one word left, down to leftOffset, rebuilding the row the same way as ShiftRight.
  /// </summary>
  public void ShiftLeft()
  {
   if (contextLength > 0 && m_WordPos > leftOffset)
   {
    m_WordPos--;
    List<string> contexts;
    if (m_WordPos >= 0)
    {
     contexts = Append();
    }
    else
    {
     contexts = Insert();
    }
    DisplayText(contexts);
    PrintContexts();
   }
  }

  /// <summary>
  /// Writes the first cacheSize characters of the centred word into the field, underlines them and
  /// returns them. It returns empty and changes nothing when cacheSize is not positive, the centre
  /// slot is empty, the word is shorter than cacheSize, or the key type is not handled.
  /// </summary>
  public string UpdateInputText(SmiKeyType type, int cacheSize)
  {
   string text = string.Empty;
   string returnText = string.Empty;

   if (cacheSize > 0 && !string.IsNullOrEmpty(this.lightText) && this.lightText.Length >= cacheSize) {
    text = this.lightText.Substring(0, cacheSize);

    switch (type)
    {
     case SmiKeyType.Key_Charater:
      // A typed character first removes cacheSize - 1 trailing characters: with cacheSize 3,
      // "hello wo" loses "wo" and then gets "wor", giving "hello wor". If the field is shorter
      // than that count, nothing is removed and the prefix is still appended.
      if (inputText.text.Length > 0)
      {
       inputText.Backspace(cacheSize - 1);
      }
      inputText.AppendWord(text);
      inputText.DrawUnderline(inputText.text, text);

      returnText = text;      
      break;
     case SmiKeyType.Key_Symbol:      
      // Symbols append the prefix without removing anything.
      inputText.AppendWord(text);
      inputText.DrawUnderline(inputText.text, text);

      returnText = text;
      break;
     case SmiKeyType.Key_BackSpace:
     case SmiKeyType.Key_Left:
     case SmiKeyType.Key_Right:
      // These keys replace exactly cacheSize trailing characters; on an empty field Backspace
      // sends a backspace to the browser instead.
      inputText.Backspace(cacheSize);
      inputText.AppendWord(text);
      inputText.DrawUnderline(inputText.text, text);

      returnText = text;
      break;
     default:
      break;
    }

   }
   

   return returnText;

  }
    /// <summary>
    /// Copies a built row into the slots; a row whose length differs from the slot count is
    /// ignored.
    /// </summary>
    private void DisplayText(List<string> contexts)
    {
        if (textLength == contexts.Count)
        {
            for (int i = 0; i < textLength; i++)
            {
                m_DisplayText[i].text = contexts[i];
            }
        }
    }

    /// <summary>
    /// Reorders the first min(slots, words) list entries so they fan out from the middle: for 5
    /// entries a..e, mid is 2 and the odd start is 1, so even i go to 2, 3, 4 and odd i go to 1,
    /// 0, giving d, b, a, c, e with the first word centred.
    /// </summary>
    private void initialise()
    {
        m_WordPos = 0;
        int initLen = Mathf.Min(textLength, contextLength);
        if (initLen > 0)
        {
            // grab initial contexts
            string[] initial = m_ContextList.GetRange(0, initLen).ToArray();
            // middle index
            int mid = (int)Mathf.Floor(initLen / 2f);
            // odd array
            int oddStart = mid > 0 ? mid - 1 : mid;

            for (int i = 0; i < initLen; i++)
            {
                // index
                int index = i / 2;
                if (i % 2 == 0)
                {
                    if (mid + index < initLen)
                    {
                        // replace
                        m_ContextList[mid + index] = initial[i];
                    }
                }
                else
                {
                    if (oddStart - index >= 0)
                    {
                        // replace
                        m_ContextList[oddStart - index] = initial[i];
                    }
                }
            }
            InitText(m_DisplayText, m_ContextList);
        }

    }

    /// <summary>
    /// Centres the reordered words with blanks on either side: 5 slots and 3 words give startIndex
    /// 1, so slots 0 and 4 are blank and slots 1..3 hold words 0..2. It writes the fields, which
    /// are the same objects initialise passes in.
    /// </summary>
    void InitText(Text[] text, List<string> contexts)
    {
        int contextLen = Mathf.Min(text.Length, contexts.Count);
        int disLen = text.Length;
        if (contextLen > 0)
        {
            int startIndex = Mathf.Abs(contextLen - disLen) / 2;
            for (int i = 0; i < disLen; i++)
            {
                if (i < startIndex)
                {
                    m_DisplayText[i].text = string.Empty;
                }
                else if (i < startIndex + contextLen)
                {
                    m_DisplayText[i].text = m_ContextList[i - startIndex];
                }
                else
                {
                    m_DisplayText[i].text = string.Empty;
                }
            }
        }
    }

    private void PrintContexts()
  {
  }

  public List<string> GetContextList()
  {
    return m_ContextList;
   
  }

  /// <summary>
  /// Blanks every slot and the underline but keeps the list and m_WordPos, so a later shift
  /// rebuilds the row from the old position.
  /// </summary>
  public void ClearPrediction()
  {
    for(int i=0; i < m_DisplayText.Length; i++)
   {
    m_DisplayText[i].text = string.Empty;
   }

   inputText.ClearUnderline();
  }
 }
}
