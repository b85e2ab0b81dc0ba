/*
 * A panel that publishes itself as Instance in Awake and writes a given notice into its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatPanel : BasePanel
{
	public static ChatPanel Instance { get; private set; }

	public Text txtNotice;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public void SetNotice(string notice)
	{
		txtNotice.text = notice;
	}
}
