/*
 * A dropped heart worth DatePoint. Collecting it fires a LovePoint effect carrying that value, and
 * the collect animation adds the value to the player's points before running the base animation.
 */
using System.Collections;
using UnityEngine;

public class UIHeart : UIDropObject
{
    public double DatePoint { get; set; }

    public override void Init()
    {
        size = 0.4f;
        base.Init();
    }

    public override bool Collect()
    {
        if (!base.Collect())
            return false;

        var effect = (EffectLovePoint)EffectManager.Instance.Fire("LovePoint", transform.position);
        effect.LovePoint = DatePoint;

        return true;
    }

    protected override IEnumerator AnimCollect()
    {
        AppData.DatePoint += DatePoint;

        yield return StartCoroutine(base.AnimCollect());
    }
}
