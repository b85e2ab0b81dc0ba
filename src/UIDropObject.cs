/*
 * Pooled pickup that pops up from a fixed point and is collected by a click or after 2.5 seconds.
 * Collection freezes its physics, floats it up while it shrinks, restores physics and returns it
 * to HeartPool. Subclasses override Init and AnimCollect to change its size and reward.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class UIDropObject : MonoBehaviour
{
    protected bool isCollecting = false;
    protected float autoCollect = 0f;

    protected float size = 0.4f;
    protected float autoCollectTime = 2.5f;

    public virtual void Init()
    {
        gameObject.SetActive(true);
        transform.localPosition = new Vector3(0, 150, 0);
        // A random sideways push between -5 and 5, with a fixed upward push of 10, scatters the
        // drops.
        GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-5f, 5f), 10f);
        transform.localScale = Vector3.one * size;
        autoCollect = autoCollectTime;
    }

	protected void Update()
	{
		if(autoCollect > 0f)
		{
			autoCollect -= Time.deltaTime;
			if(autoCollect <= 0f)
				Collect();
		}
	}

    public void OnClick()
    {
        Collect();
    }

    public virtual bool Collect()
    {
        // Returns false while already collecting, so a click during the auto-collect animation
        // does not restart it.
        if(isCollecting)
            return false;

        isCollecting = true;
        GetComponent<Collider2D>().isTrigger = true;
        GetComponent<Rigidbody2D>().isKinematic = true;

        StartCoroutine(AnimCollect());
        return true;
    }

    protected virtual IEnumerator AnimCollect()
    {
		SoundManager.Instance.Play("heart_get");
		
		float time = 0;
        float duration = 0.3f;
		Vector3 pos = transform.position;
		Vector3 dest = pos + Vector3.up * 1.0f;
		while(time < duration)
		{
			yield return new WaitForFixedUpdate();
			time += Time.fixedDeltaTime;
			// A cubic ease-in rise of one unit over 0.3 seconds, stepped on physics frames, while
			// the scale halves.
			transform.position = Vector3.Lerp(pos, dest, Mathf.Pow(time / duration, 3));
            transform.localScale = Vector3.one * Mathf.Lerp(size, size / 2, time / duration);
		}

        isCollecting = false;
        GetComponent<Collider2D>().isTrigger = false;
        GetComponent<Rigidbody2D>().isKinematic = false;

        HeartPool.Instance.Despawn(this);
    }
}
