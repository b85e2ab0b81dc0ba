/*
 * A full-size drop that adds 100 coins as soon as its collect animation begins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UICoin : UIDropObject
{
	public override void Init()
	{
        size = 1f;
        base.Init();
	}


	protected override IEnumerator AnimCollect()
	{
		AppData.Coin += 100;
		yield return StartCoroutine(base.AnimCollect());
	}
}
