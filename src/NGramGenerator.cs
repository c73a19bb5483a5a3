/*
 * Word prediction from a word frequency list and a word-pair list (Resources/NGram/Words and
 * Bigrams: one entry a line, the words then a count). WritePredictionList gives the words that fit
 * the keys pressed so far (nine-key style: letter i of the word is one of keyGroups[i]), whole
 * words first, then longer ones, each by frequency. PredictNextWords shows in the labels the words
 * that most often follow a word, filled up with the commonest words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NGramGenerator : MonoBehaviour
{
    public string wordListPath = "NGram/Words";
    public string bigramListPath = "NGram/Bigrams";
    /// <summary>
    /// Where PredictNextWords and SetPredictionList show the words; may be empty.
    /// </summary>
    public Text[] labels = new Text[0];
    /// <summary>
    /// Most words WritePredictionList gives back.
    /// </summary>
    public int maxPredictions = 20;

    private List<string> m_Words;
    private Dictionary<string, List<string>> m_Followers;
    private List<string> m_PredictionList = new List<string>();

    /// <summary>
    /// Words, commonest first.
    /// </summary>
    private List<string> words
    {
        get
        {
            if (m_Words == null)
            {
                Load();
            }
            return m_Words;
        }
    }

    private void Load()
    {
        List<KeyValuePair<string, int>> entries = new List<KeyValuePair<string, int>>();
        foreach (string[] parts in ReadLines(wordListPath))
        {
            if (parts.Length >= 2)
            {
                entries.Add(new KeyValuePair<string, int>(parts[0].ToLowerInvariant(), int.Parse(parts[1])));
            }
        }
        m_Words = entries.OrderByDescending(e => e.Value).Select(e => e.Key).ToList();

        m_Followers = new Dictionary<string, List<string>>();
        foreach (string[] parts in ReadLines(bigramListPath).Where(p => p.Length >= 3).OrderByDescending(p => int.Parse(p[2])))
        {
            string first = parts[0].ToLowerInvariant();
            if (!m_Followers.ContainsKey(first))
            {
                m_Followers.Add(first, new List<string>());
            }
            m_Followers[first].Add(parts[1].ToLowerInvariant());
        }
    }

    private static List<string[]> ReadLines(string path)
    {
        List<string[]> lines = new List<string[]>();
        TextAsset asset = Resources.Load<TextAsset>(path);
        if (asset == null)
        {
            Debug.LogError("NGramGenerator: missing word list " + path);
            return lines;
        }
        foreach (string line in asset.text.Split('\n'))
        {
            string[] parts = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 0)
            {
                lines.Add(parts);
            }
        }
        return lines;
    }

    /// <summary>
    /// The words (a new list) whose letter i is one of the letters of keyGroups[i] for every key
    /// pressed: words of exactly that length first, then longer ones, each commonest first.
    /// </summary>
    public List<string> WritePredictionList(List<string> keyGroups)
    {
        List<string> whole = new List<string>();
        List<string> longer = new List<string>();
        if (keyGroups != null && keyGroups.Count > 0)
        {
            int keys = keyGroups.Count;
            foreach (string word in words)
            {
                if (word.Length < keys || !Fits(word, keyGroups))
                {
                    continue;
                }
                (word.Length == keys ? whole : longer).Add(word);
            }
        }
        whole.AddRange(longer);
        if (whole.Count > maxPredictions)
        {
            whole.RemoveRange(maxPredictions, whole.Count - maxPredictions);
        }
        return whole;
    }

    private static bool Fits(string word, List<string> keyGroups)
    {
        for (int i = 0; i < keyGroups.Count; i++)
        {
            if (string.IsNullOrEmpty(keyGroups[i]) || keyGroups[i].ToLowerInvariant().IndexOf(word[i]) < 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Makes these the words offered (null: none) and shows them in the labels.
    /// </summary>
    public void SetPredictionList(List<string> predictions)
    {
        m_PredictionList = predictions != null ? new List<string>(predictions) : new List<string>();
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i] != null)
            {
                labels[i].text = i < m_PredictionList.Count ? m_PredictionList[i] : string.Empty;
            }
        }
    }

    /// <summary>
    /// Offers the words that most often follow this word, filled up with the commonest words.
    /// </summary>
    public void PredictNextWords(string word)
    {
        int wanted = labels.Length > 0 ? labels.Length : maxPredictions;
        List<string> next = new List<string>();
        List<string> followers;
        if (m_Words == null)
        {
            Load();
        }
        if (word != null && m_Followers.TryGetValue(word.Trim().ToLowerInvariant(), out followers))
        {
            next.AddRange(followers);
        }
        foreach (string common in words)
        {
            if (next.Count >= wanted)
            {
                break;
            }
            if (!next.Contains(common))
            {
                next.Add(common);
            }
        }
        if (next.Count > wanted)
        {
            next.RemoveRange(wanted, next.Count - wanted);
        }
        SetPredictionList(next);
    }
}
