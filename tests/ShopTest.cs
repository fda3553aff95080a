/*
 * Base class for the shop tests. Its constructor resets the engine, prefs, store approval, ad
 * instance and save folder, and it records shown messages. Its helpers click nodes by path and
 * read the text, sprite and visibility of nodes under the shop root.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with no objects, an unpaid store and an empty save folder.
/// </summary>
public abstract class ShopTest
{
	/// <summary>
	/// Each entry is "title / text", in the order the messages were shown.
	/// </summary>
	protected readonly List<string> messages = new List<string>();

	protected ShopTest()
	{
		// Tests are serial because this reset writes static state that every test class shares.
		Engine.Unload(true);
		Engine.coroutines.Clear();
		PlayerPrefs.ints.Clear();
		InAppPurchasing.approved = false;
		Adman.instance = null;
		// A new temporary folder per test keeps files saved by other tests out of reach.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		EventManager.OnShowMessage += (title, text) => messages.Add(title + " / " + text);
	}

	protected static void Click(params string[] paths)
	{
		foreach (string path in paths)
		{
			// The path is the failure message, so a failed assert names the button that could not
			// be clicked.
			Assert.True(ShopScene.Click(path), path);
		}
	}

	protected static GameObject Node(string path)
	{
		return ShopScene.root.transform.Find(path).gameObject;
	}

	protected static string TextOf(string path)
	{
		return Node(path).GetComponent<Text>().text;
	}

	protected static bool Shows(string path)
	{
		return Node(path).activeInHierarchy;
	}

	protected static string SpriteOf(string path)
	{
		// Gives null when the image has no sprite assigned.
		return Node(path).GetComponent<Image>().sprite?.name;
	}

	protected static string ActivePanels()
	{
		// Enum order decides the order of the names; the result is an empty string if no panel is
		// active.
		return string.Join(",", System.Enum.GetNames<ShopMenuPanels>().Where(Shows));
	}
}
