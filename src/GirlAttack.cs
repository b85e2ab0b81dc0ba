using UnityEngine;

/// <summary>
/// The girl's tap target. Gone ends the current date through the handler given to Girl.Appear,
/// once per appearance.
/// </summary>
public class GirlAttack : MonoBehaviour
{
	public Girl girl;

	internal Girl.OnGoneHandler onGone;

	public void Attack()
	{
		double damage = AppData.AttackPoint;
		EffectDamage effect = (EffectDamage)EffectManager.Instance.Fire("Damage", transform.position);
		effect.Damage = damage;
		girl.Damage(damage, false, false);
	}

	public void Gone(bool success)
	{
		Girl.OnGoneHandler handler = onGone;
		onGone = null;
		if (handler != null)
			handler(success);
	}
}
