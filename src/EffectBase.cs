using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled effect. It is active only while its animation plays, so End is true once it is over.
/// </summary>
public abstract class EffectBase : MonoBehaviour
{
	[Serializable]
	public class Info
	{
		public string name;
		public string prefab;
		public int prewarm;
		public Transform parent;
		public List<EffectBase> pool = new List<EffectBase>();
		public int current;
	}

	protected Vector3 origin;

	public bool End { get { return !gameObject.activeSelf; } }

	public virtual void Show(Vector3 position)
	{
		origin = position;
		transform.position = position;
		gameObject.SetActive(true);
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		IEnumerator anim = Anim();
		while (anim.MoveNext())
			yield return anim.Current;
		gameObject.SetActive(false);
	}

	protected abstract IEnumerator Anim();

	/// <summary>
	/// Rises one unit above origin while the text fades out.
	/// </summary>
	protected IEnumerator RiseAndFade(UnityEngine.UI.Text text, Func<float> duration)
	{
		Color color = text.color;
		float time = 0;
		while (time < duration())
		{
			float t = time / duration();
			color.a = 1f - t;
			text.color = color;
			transform.position = origin + Vector3.up * t;
			yield return null;
			time += Time.deltaTime;
		}
	}
}
