using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Photos of the selected girl: photos[0] her normal art, photos[1] the bikini art, shown once her
/// clear count is 2.
/// </summary>
public class AlbumPanel : BasePanel
{
	public static AlbumPanel Instance { get; private set; }

	public UIPolaroidItem[] photos;
	public Text txtName;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void Show()
	{
		base.Show();

		int girl = UserDataManager.SelectedGirl;
		string name = GoogleDocsLocalization.Instance.Get(string.Format("girl_{0:00}", girl));
		txtName.text = name;

		bool bikini = AppData.GetGirlClear(girl) == 2;
		for (int i = 0; i < photos.Length; i++)
		{
			photos[i].gameObject.SetActive(i == 0 || bikini);
			photos[i].UpdateData(ResourceCache.Load<Sprite>(string.Format(i == 0 ? "Girls/girl{0:00}" : "Girls/girl{0:00}_bikini", girl)), name);
		}
	}
}
