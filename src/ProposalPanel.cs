/*
 * Drives a selectable list with one thumbnail cell per girl, plus an info area for the selected
 * girl that shows her name, a bikini mark, the info items and the ticket cost. The code finds the
 * selection by reading which cell toggle is on, and Refresh then fills the info area for that
 * index. OnBtnGo checks the selected girl's clear count, spends a ticket when the count is one,
 * and opens the trip panel. First-time hints are guarded by tutorial flags, so each one fires
 * once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProposalPanel : ListPanel<UIGirlThumbListItem> {
    public static ProposalPanel Instance { get; private set; }
	public Text txtName;
	public GameObject panelInfo;
	public Text txtTicket;
	public GameObject hand;
    public Text txtBikini;
    public GameObject objTicket;

    /// <summary>
    /// Info widgets found under panelInfo in Awake. Refresh passes each one its position and the
    /// girl index.
    /// </summary>
    private UIInfoItem[] items;

    public override int NumberOfCells()
	{
		return AppData.TotalGirlCount;
	}

	protected override void Awake()
	{
		base.Awake();

		Instance = this;

        items = panelInfo.GetComponentsInChildren<UIInfoItem>();

        UpdateData();

        // Keeps the ticket label in step with later ticket changes, whether or not the panel is
        // showing.
        UserDataManager.AddValueChangedHandler("key_ticket", (object value) => {
            txtTicket.text = AppData.Ticket.ToString();
        });
    }

	public override void Show()
	{
		base.Show();

		txtTicket.text = AppData.Ticket.ToString();

		foreach (UIGirlThumbListItem cell in cells)
		{
			cell.Refresh();
		}

		// The pointing hand shows only on the first life and until TUTORIAL_TRIP is done.
		hand.SetActive(AppData.Rebirth == 0 && !AppData.GetTutorial(AppData.TUTORIAL_TRIP));

        GamePanel.Instance.hands[6].SetActive(false);

        UpdateInfo();
    }

    protected override void EndHide()
    {
        base.EndHide();

        // The first-play reward fires once, on the first hide while TUTORIAL_FIRST_TIME_BONUS is
        // still unset and the bonus timer is not already up.
        if (!AppData.GetTutorial(AppData.TUTORIAL_FIRST_TIME_BONUS) && !UIBonusTimer.Instance.Visible)
        {
            UIMessage.Instance.ShowLocalizedText("first_play_reward", 3);
            UINotice.Instance.ShowLocalizedText("first_play_reward");
            UIBonusTimer.Instance.Show();
        }
    }

    public void UpdateInfo() {
        // Refreshes the info for the first cell whose toggle is on. If no toggle is on, the info
        // area is left as it was.
        for (int i = 0; i < NumberOfCells(); i++) {
            if (cells[i].toggle.isOn) {
                Refresh(i);
                break;
            }
        }
    }

    public void UpdateData()
    {
        Create(NumberOfCells());

        // Selects the first girl, so a selection exists after the list is rebuilt. This needs at
        // least one cell.
        cells[0].toggle.isOn = true;
    }

    // 하이로우 창 정보
    public void Refresh(int index) { 
        // The clear count drives the display. A count of 2 shows "O" and hides the ticket cost;
        // any other value shows "X" together with the cost.
        int count = AppData.GetGirlClear(index);
        // Only original girls get a localized name, e.g. index 3 reads key "girl_03". Indices at
        // or past OriginalGirlCount show "???".
        txtName.text = index < AppData.OriginalGirlCount ? GoogleDocsLocalization.Instance.Get("girl_" + index.ToString("00")) : "???";
        txtBikini.text = count == 2 ? "O" : "X";

        for (int i = 0; i < items.Length; i++)
            items[i].UpdateData(i, index);

        objTicket.SetActive(count != 2);
    }

	public override void Hide()
	{
        // Shows the romance level hint with LEVEL_LIMIT_ROMANCE filled in, then sets the flag so
        // the hint appears only on the first hide.
        if (!AppData.GetTutorial(AppData.TUTORIAL_ROMANCE_HIDE))
        {
            UIMessage.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_romance_hide"), AppData.LEVEL_LIMIT_ROMANCE), 3f);
            UINotice.Instance.Show(string.Format(GoogleDocsLocalization.Instance.Get("tutorial_romance_hide"), AppData.LEVEL_LIMIT_ROMANCE));
            AppData.SetTutorial(AppData.TUTORIAL_ROMANCE_HIDE, true);
        }

		base.Hide();
	}

	public void OnBtnGo()
	{
        if (GirlManager.Instance.GetGirl(UserDataManager.SelectedGirl) == null)
        {
            return;
        }

        // The trip tutorial is marked done before the clear-count checks, so even a refused
        // attempt completes it.
        if (!AppData.GetTutorial(AppData.TUTORIAL_TRIP))
        {
            hand.SetActive(false);

            AppData.SetTutorial(AppData.TUTORIAL_TRIP, true);
        }

        int count = AppData.GetGirlClear(UserDataManager.SelectedGirl);

        // Count 0 refuses the trip, count 1 costs one ticket, and any other count goes for free.
        // With Ticket at 1 and count 1, the trip starts and Ticket drops to 0.
        if (count == 0)
        {
            UIMessage.Instance.ShowLocalizedText("clear_boss", 3f);
            return;
        }
        else if (count == 1)
        {
            if (AppData.Ticket < 1)
            {
                UIMessage.Instance.ShowLocalizedText("not_enough_ticket", 3f);

                return;
            }

            AppData.Ticket--;
        }

        IgaworksManager.Retention("Romance", "Go");
        IgaworksManager.FirstTimeExperience("Romance", "Go");

        // 바로 출발
        TripPanel.Instance.Show();

		AdsManager.Instance.ShowInterstitial(AdsManager.eInterstitialInterval.Count);

        // Re-reads the selected cell so the info area matches the current state after the trip
        // starts.
        UpdateInfo();
    }
}
