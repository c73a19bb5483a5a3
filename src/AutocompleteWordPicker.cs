/*
 * Replaces the partial last word in an input field with a chosen suggestion, refocuses the field,
 * and asks the n-gram predictor for words that could follow it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System.Text;

public class AutocompleteWordPicker : MonoBehaviour {

	public InputField TextField;
	public NGramGenerator WordPredictor;

	public void ReplaceWord(string correctWord)
	{
		List<string> words = new List<string>();
		StringBuilder builder = new StringBuilder();
		string fieldText = this.TextField.text;
		string[] allWords = fieldText.Split(' ');

		// Dropping the last space-separated token removes the partial word. Example: "hello wor"
		// becomes "hello world " with a trailing space; "hello " loses its empty last token and
		// gives the same result.
		allWords = allWords.Take(allWords.Length-1).ToArray();
		for(int i = 0; i < allWords.Length; i++)
		{
			words.Add(allWords[i]);
		}
		words.Add (correctWord);
		foreach(string word in words)
		{
			builder.Append (word).Append(" ");
		}
		this.TextField.text = builder.ToString();
		this.TextField.ActivateInputField();

		WordPredictor.PredictNextWords (correctWord);
	}

	public static string ReverseString(string s)
	{
		char[] arr = s.ToCharArray();
		System.Array.Reverse(arr);
		return new string(arr);
	}
}
