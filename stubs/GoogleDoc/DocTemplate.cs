// Stands in for the SA.GoogleDoc package: one document (data/<name>.csv).
namespace SA.GoogleDoc
{
	public class DocTemplate
	{
		public string name;

		public DocTemplate(string name)
		{
			this.name = name;
		}
	}
}
