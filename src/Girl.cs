using System;
using UnityEngine;

/// <summary>
/// One date partner (girls 0-17, real girls 18-49, men from 50). She rests hidden until Appear.
/// </summary>
public class Girl : MonoBehaviour
{
	public delegate void OnGoneHandler(bool success);

	public GirlAttack Attack;
	public SpriteRenderer imgFace;
	public SpriteRenderer imgBody;
	public Sprite sprNormal, sprBikini;

	public int Index { get; private set; }
	public double HP { get; private set; }
	public double CurrentHP { get; private set; }

	public void Init(int index)
	{
		Index = index;
		gameObject.SetActive(false);
	}

	public void InitReal(int index)
	{
		Init(index);
	}

	public void Appear(int level, OnGoneHandler onGone)
	{
		// Boss HP only while the boss is really up: after a failed boss the dates go on at the
		// normal HP, as they give the normal reward.
		HP = GirlManager.Instance.IsBoss && !GirlManager.Instance.IsBossFailed
			? DataManager.Girl.GetBossHP(level) * (1 - GirlManager.Instance.GetRealGirlEffect(AppData.Real.BossHP))
			: DataManager.Girl.GetHP(level);
		CurrentHP = HP;
		Attack.onGone = onGone;

		Appear(Index < AppData.OriginalGirlCount && AppData.GirlBikini[Index] == 1);
		UIHP.Instance.Name(Index);
		UIHP.Instance.Value = 1f;
	}

	public void Appear(bool bikini)
	{
		imgBody.sprite = bikini ? sprBikini : sprNormal;
		gameObject.SetActive(true);
	}

	public void Disappear()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Ignored once she has no HP left; at 0 the date ends with success.
	/// </summary>
	public void Damage(double damage, bool skill, bool effect)
	{
		if (CurrentHP <= 0)
			return;

		if (effect)
			SoundManager.Instance.Vibrate();

		CurrentHP = Math.Max(CurrentHP - damage, 0);
		GamePanel.Instance.Damage(damage, skill);
		UIHP.Instance.Value = (float)(CurrentHP / HP);

		if (CurrentHP <= 0)
			Attack.Gone(true);
	}
}
