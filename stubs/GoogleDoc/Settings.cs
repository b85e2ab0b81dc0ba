// Stands in for the SA.GoogleDoc package: the settings asset listing the game's documents.
using System.Collections.Generic;

namespace SA.GoogleDoc
{
	public class Settings : UnityEngine.ScriptableObject
	{
		static Settings instance;

		public static Settings Instance
		{
			get
			{
				if (instance == null)
					instance = new Settings();
				return instance;
			}
		}

		public List<DocTemplate> docs = new List<DocTemplate> {
			new DocTemplate("Common"), new DocTemplate("Girls"), new DocTemplate("Item"),
			new DocTemplate("Quest"), new DocTemplate("Real"), new DocTemplate("Localization")
		};
	}
}
