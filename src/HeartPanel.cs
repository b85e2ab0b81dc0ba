/*
 * Fills a heart gauge with the time passed since the last collection, capped at a stored total,
 * and lets the player collect it as date points while the heart icon pulses.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartPanel : BasePanel {
	//---------------------------------------------------------------------------------------

	const float HEART_SIZE = 0.7f;
	const float HEART_SIZE_MAX = 0.9f;

	//---------------------------------------------------------------------------------------

	#region Interface Varibales

	public Transform tmHeart;
	public Slider gauge;
	public Text txtHeart;

	#endregion

	//---------------------------------------------------------------------------------------

	int total;
	float cur;

	//---------------------------------------------------------------------------------------

	public static HeartPanel Instance { get; private set; }

	//---------------------------------------------------------------------------------------

	protected override void Awake() {
		base.Awake();
		Instance = this;
	}

	protected override void Start() {
		base.Start();

		TimeManager.Instance.AddTimerHandler((long time) => {
			total = UserDataManager.GetInt("key_heart_total", 100);
			// Each timer tick recomputes from the saved timestamp: with total 100 and 40 elapsed,
			// cur is 40 and the gauge shows 0.4; with 250 elapsed, cur stays at 100.
			cur = Mathf.Min(time - UserDataManager.GetLong("key_heart_last_collect"), total);

			gauge.value = cur / total;
			txtHeart.text = string.Format("{0:0}/\n{1:0}", cur, total);
		});
	}

	protected override void Update() {
		base.Update();
		// cos(sin(x)) stays between about 0.54 and 1, so the scale pulses between roughly 0.727
		// and 0.75.
		tmHeart.localScale = Vector3.one * (Mathf.Cos(Mathf.Sin(Time.time * Mathf.PI * 3f)) * 0.05f + HEART_SIZE);
	}

	public override void Show() {
		base.Show();
	}

	public void Collect() {
		AppData.DatePoint += (ulong)cur;
		cur = 0f;

		// Saving the current time makes the next timer tick count from zero again.
		UserDataManager.SetLong("key_heart_last_collect", TimeManager.CurrentTime);

		gauge.value = cur / total;
		txtHeart.text = string.Format("{0:0}/\n{1:0}", cur, total);
	}

	public void Upgrade() {

	}
}
