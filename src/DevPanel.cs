/// <summary>
/// The developer panel; GamePanel.Show refuses to open it.
/// </summary>
public class DevPanel : BasePanel
{
	public static DevPanel Instance { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}
}
