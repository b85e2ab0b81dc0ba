/*
 * A reusable popup whose setters each return the same instance so calls chain; Awake publishes it
 * as Instance. SetButtons shows the cancel button only for YesNo, and the handler setters add to
 * OnOK and OnCancel with +=, so calling them again stacks another subscriber rather than replacing
 * the first.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// General pop-up set up by chained calls, e.g. SetButtons(...).SetTitle(...).SetMessage(...)
/// .SetOKHandler(...).Show().
/// </summary>
public class CommonPopup : BasePopup
{
	public enum eButtonStyle { Yes, YesNo }

	public static CommonPopup Instance { get; private set; }

	public Text txtTitle;
	public Text txtMessage;
	public GameObject btnCancel;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public CommonPopup SetButtons(eButtonStyle style)
	{
		btnCancel.SetActive(style == eButtonStyle.YesNo);
		return this;
	}

	public CommonPopup SetTitle(string title)
	{
		txtTitle.text = title;
		return this;
	}

	public CommonPopup SetMessage(string message)
	{
		txtMessage.text = message;
		return this;
	}

	public CommonPopup SetOKHandler(EventHandler handler)
	{
		OnOK += handler;
		return this;
	}

	public CommonPopup SetCancelHandler(EventHandler handler)
	{
		OnCancel += handler;
		return this;
	}
}
