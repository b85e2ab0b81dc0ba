/*
 * Looks up localized strings by key. The table is read from the "Localization" sheet in the column
 * of the current language. The language is the system language's position in the languages list,
 * with 2 used when it is not listed. The first access to Instance finds the component in the scene
 * and loads the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleDocsLocalization : MonoBehaviour {

	public List<string> languages = new List<string>();
	public Dictionary<string, string> values = new Dictionary<string, string>();
	int currentLanguage;


	static GoogleDocsLocalization instance = null;
	public static GoogleDocsLocalization Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType<GoogleDocsLocalization>();
				instance.UpdateData();
			}
			return instance;
		}
	}

	public bool IsKorean { get { return currentLanguage == 1; } }
	public int CurrentLanguage { get { return currentLanguage; } }

	void Start () {
	}

	public void UpdateData()
	{
		// The list position doubles as the sheet column, and IsKorean treats position 1 as Korean.
		currentLanguage = languages.IndexOf(Application.systemLanguage.ToString());
		if (currentLanguage == -1)
		{
			currentLanguage = 2;
		}

		values = SA.GoogleDoc.API.GetDictionary<string, string>("Localization", new SA.GoogleDoc.CellDictionaryRange(new SA.GoogleDoc.CellRange("A2", SA.GoogleDoc.RanageDirection.Collumn), currentLanguage, 0), 0);
	}

	public string Get(string key)
	{
		// A missing key returns the key itself, so untranslated text shows up as its key instead
		// of throwing.
		if (!values.ContainsKey(key))
			return key;
		return values[key];
	}

	public string Format(string key, object param)
	{
		return string.Format(Get(key), param);
	}
	public string Format(string key, object param1, object param2)
	{
		return string.Format(Get(key), param1, param2);
	}
	public string Format(string key, object param1, object param2, object param3)
	{
		return string.Format(Get(key), param1, param2, param3);
	}

	void Refresh()
	{
		// Every configured sheet is fetched again before the table is rebuilt. The skill and gift
		// panels are then told to reload their text.
		foreach (SA.GoogleDoc.DocTemplate doc in SA.GoogleDoc.Settings.Instance.docs)
			SA.GoogleDoc.Reader.RetivePublicSheetData(doc, false);

		UpdateData();

		SkillPanel.Instance.UpdateData();
		GiftPanel.Instance.UpdateData();
	}
	
	public void Quit()
	{
		Application.Quit();
	}
}
