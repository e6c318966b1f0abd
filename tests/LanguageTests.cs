/*
 * Checks language loading: an options record naming french is saved before Core builds start-up,
 * and must leave French names in GameControl; and each translated XML table must list the same
 * ids, in the same order, as english.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class LanguageTests : Rig
{
	// A saved language choice is loaded at start-up, and the options menu loads the next.
	[Fact]
	public void SavedFrenchIsLoadedAtStartUp()
	{
		LocalizedText.SetLanguages();
		GameControl.options = new SaveData.Options { optionsSet = true, languageChanged = true, textLanguage = LocalizedText.languages.IndexOf("french") };
		GameControl.SaveOptions();
		Core();
		Assert.Equal("french", GameControl.language);
		Assert.Equal("Facile", GameControl.difficultyNames[1]);
	}

	[Fact]
	public void EveryTableHasTheSameIds()
	{
		var english = Ids("english");
		foreach (var language in new[] { "french", "italian", "german", "spanish", "russian", "portuguese" })
			Assert.Equal(english, Ids(language));
	}

	/// <summary>
	/// Collects each /root/data node's name attribute in document order, so comparing arrays fails
	/// on a missing, extra or reordered id.
	/// </summary>
	static string[] Ids(string language)
	{
		var doc = new XmlDocument();
		doc.LoadXml(Resources.Load<TextAsset>(language).text);
		var ids = new System.Collections.Generic.List<string>();
		foreach (XmlNode node in doc.SelectNodes("/root/data")) ids.Add(node.Attributes["name"].Value);
		return ids.ToArray();
	}
}
