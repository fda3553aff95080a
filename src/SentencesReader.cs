using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, read from Resources/Sentences: a line a sentence, its id and then its text
/// in each language, separated by tabs.
/// </summary>
public class SentencesReader : MonoBehaviour
{
	public static SentencesReader instance;

	public int currentLanguage = 0;

	Dictionary<int, string[]> sentences = new Dictionary<int, string[]>();

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this.gameObject);

		foreach (string line in Resources.Load<TextAsset>("Sentences").text.Split('\n'))
		{
			string[] columns = line.TrimEnd('\r').Split('\t');
			if (columns.Length > 1)
			{
				sentences[int.Parse(columns[0])] = columns;
			}
		}
	}

	/// <summary>
	/// A language of -1 is the current one.
	/// </summary>
	public string Translation(int id, int language)
	{
		return sentences[id][(language < 0 ? currentLanguage : language) + 1];
	}
}
