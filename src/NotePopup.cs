/*
 * A popup singleton that writes a message into its text and shows it; SetOKHandler adds to OnOK
 * with += and returns the popup, so it can be chained before Show(message).
 */
using UnityEngine.UI;

public class NotePopup : BasePopup
{
	public static NotePopup Instance { get; private set; }

	public Text txtMessage;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public NotePopup SetOKHandler(EventHandler handler)
	{
		OnOK += handler;
		return this;
	}

	public void Show(string message)
	{
		txtMessage.text = message;
		Show();
	}
}
