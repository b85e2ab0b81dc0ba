/*
 * Plays the scene's visual effects. Fixed particle emitters are triggered by enum value, and
 * named, pooled effects are shown through Fire. Awake fills each info entry's pool with its
 * prewarm count of inactive clones. Fire reuses a finished effect or clones a new one. The
 * SkillDamage effect is a coroutine that drops a heart sprite, damages the current girl, fires a
 * pooled "Damage" effect and fades the heart out. Awake sets the static Instance, so other scripts
 * can only reach it after Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EffectManager : MonoBehaviour
{
	public ParticleEmitter particleGift;
	public ParticleEmitter particleBonus;
	public ParticleEmitter[] particleSkillGift;
	public ParticleSystem particleSkillKiss;

	public Transform tmHeart;
	public ParticleEmitter particleHeartVertical;

	public EffectBase.Info[] info;

	public enum eType
	{
		Gift, Bonus, SkillDamage, SkillGift, SkillKiss
	}

	public static EffectManager Instance { get; private set; }
	void Awake()
	{
		Instance = this;

		// The heart waits out of view at height 10, the same spot AnimSkillDamage starts from and
		// returns it to.
		tmHeart.localPosition = new Vector3(0, 10, 0);

		PreWarm();
	}

	public void Effect(eType type)
	{
		switch (type)
		{
		case eType.Gift:
			particleGift.Emit(5);
			break;
		case eType.Bonus:
			particleBonus.Emit(50);
			break;
		case eType.SkillDamage:
			StartCoroutine(AnimSkillDamage());
			break;

		// SkillGift switches its emitters on and leaves them on until EffectEnd is called with
		// SkillGift.
		case eType.SkillGift:
			foreach (var p in particleSkillGift)
			{
				p.emit = true;
			}
			break;
		case eType.SkillKiss:
			particleSkillKiss.Emit(1);
			break;
		}
	}

	public void EffectEnd(eType type)
	{
		// SkillGift is the only type with an end action; any other type does nothing here.
		switch (type)
		{
		case eType.SkillGift:
			foreach (var p in particleSkillGift)
			{
				p.emit = false;
			}
			break;
		}
	}

	public EffectBase Fire(string name, Vector3 position)
	{
		EffectBase.Info find = FindInfo(name);
		if (find == null)
		{
			return null;
		}

		int loop = 0;

		int count = find.pool.Count;
		bool found = false;

		// The search starts one past the slot used last and wraps around. With 4 pooled effects
		// and current 2 it checks 3, 0, 1, 2. An empty pool skips the loop and falls through to
		// cloning.
		int index = find.current;
		while (loop++ < count)
		{
			index = (++index) % count;
			if (find.pool[index].End)
			{
				found = true;
				break;
			}
		}

		if (!found)
		{
			GameObject clone = (GameObject)Instantiate(ResourceCache.Load<GameObject>(find.prefab));
			find.pool.Add(clone.GetComponent<EffectBase>());
			// The new clone is appended, so its slot is the last one.
			index = find.pool.Count - 1;
			clone.transform.parent = find.parent != null ? find.parent : transform;
		}

		find.current = index;
		find.pool[index].Show(position);

		return find.pool[index];
	}

	void PreWarm()
	{
		foreach (var entry in info)
		{
			for (int loop = 0; loop < entry.prewarm; loop++)
			{
				GameObject clone = (GameObject)Instantiate(ResourceCache.Load<GameObject>(entry.prefab));
				entry.pool.Add(clone.GetComponent<EffectBase>());
				clone.transform.SetParent(entry.parent != null ? entry.parent : transform);
				clone.SetActive(false);
			}
		}
	}

	EffectBase.Info FindInfo(string name)
	{
		foreach (var entry in info)
		{
			if (entry.name == name)
			{
				return entry;
			}
		}
		return null;
	}

	IEnumerator AnimSkillDamage()
	{
		// Timing: a 0.5 s wait, a 0.75 s drop, then a 0.75 s fade.
		yield return new WaitForSeconds(0.5f);
		particleHeartVertical.Emit(10);

		Vector3 pos = new Vector3(0, 10, 0);
		SpriteRenderer sr = tmHeart.GetComponent<Renderer>() as SpriteRenderer;

		float time = 0;
		float duration = 0.75f;

		Color color = Color.white;
		sr.color = color;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			// Sine easing moves y from 11 at the start to 1 at the end. At half time y = (1 -
			// 0.707) * 10 + 1 ≈ 3.9.
			pos.y = (1 - Mathf.Sin((time / duration) * Mathf.PI * 0.5f)) * 10 + 1;
			tmHeart.localPosition = pos;
		}

		SoundManager.Instance.Play("skill0");
		GirlManager.Instance.Current.Damage(AppData.AttackPoint * DataManager.Skill.Damage(1), true, true);

		// The cast requires the "Damage" entry's prefab to carry an EffectDamage component.
		EffectDamage effect = (EffectDamage)Fire("Damage", Vector3.up);
		effect.Damage = AppData.AttackPoint * DataManager.Skill.Damage(1);
		effect.Position = Vector3.up;
		effect.duration = 2;

		time = 0;
		while (time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			color.a = 1 - (time / duration);
			sr.color = color;
		}

		// Alpha stays at 0 after the fade until the next run sets the sprite back to white.
		tmHeart.localPosition = new Vector3(0, 10, 0);
	}
}
