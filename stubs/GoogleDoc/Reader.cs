// Stands in for the SA.GoogleDoc package: "fetching" a document again drops its cache so the CSV is read anew.
namespace SA.GoogleDoc
{
	public static class Reader
	{
		public static void RetivePublicSheetData(DocTemplate doc, bool drawProgressBar = true)
		{
			API.Drop(doc.name);
		}
	}
}
