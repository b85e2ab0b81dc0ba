/*
 * Drives a looping belt of item rows and the gift shot that follows them. Update moves every row
 * up. A row leaving the top calls OnGift, which sends the gift image toward the canvas centre.
 * When the shot lands, it deals that item's damage to the current girl and plays the hit effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConveyor : MonoBehaviour
{
	public const float INTERVAL = 1f;

	public Canvas canvas;
	public Image imgGift;
	public float itemHeight = 170f;
	public float itemStart = 100f;
	public float disappearStart = 220f;
	public float disappearEnd = 280f;
	public float disappearLength;
	
    UIConveyorItem[] items;
	float shotGift;
	int itemIndex;

    Vector3 posGift;
    Vector3 scaleGift;
    Vector3 destGift;

    public float Interval { get; set; }

	void Awake()
	{
		items = GetComponentsInChildren<UIConveyorItem>();
        // Start moves disappearStart/End and computes it again for the 50-unit band.
        disappearLength = disappearEnd - disappearStart;
        // Rows read this count when they wrap, so it is set before any row moves.
        UIConveyorItem.Count = items.Length;
		for(int i=0;i<items.Length;++i)
		{
			items[i].Init(i, new UIConveyorItem.OnGift(OnGift));
		}

		scaleGift = imgGift.transform.localScale;
        Interval = INTERVAL;
	}

    void Start()
    {
        disappearStart = imgGift.transform.localPosition.y - 150;
        disappearEnd = imgGift.transform.localPosition.y - 100;
        disappearLength = disappearEnd - disappearStart;
    }
	
	void Update()
	{
		float t = Time.deltaTime;
		
        if(GamePanel.Instance.Visible == false)
            return;

		foreach(UIConveyorItem item in items)
		{
			// With itemHeight 170 and Interval 1, each row climbs 170 units, one slot, per second.
			item.Move(t * itemHeight / Interval);
		}

		if(shotGift > 0f)
		{
			// The flight takes Interval / 1.5 seconds, about 0.67 at Interval 1. The x position
			// moves linearly while height and scale follow a sine curve.
			shotGift -= t * 1.5f / Interval;

			float f = Mathf.Sin(shotGift * Mathf.PI * 0.5f);
            Vector3 scale = scaleGift * f;
            Vector3 pos = new Vector3(
				Mathf.Lerp(destGift.x, posGift.x, shotGift),
			    Mathf.Lerp(destGift.y, posGift.y, f),
				0);
			if(shotGift <= 0f)
			{
				pos = posGift;
				scale = scaleGift;
				shotGift = 0f;

				double damage = DataManager.Item.Damage(itemIndex);
				GirlManager.Instance.Current.Damage(damage, false, true);
				
				EffectDamage effect = (EffectDamage)EffectManager.Instance.Fire("Damage", destGift);
				effect.Damage = damage;
				effect.Position = destGift;

                EffectManager.Instance.Effect(EffectManager.eType.Gift);
			}
            imgGift.transform.position = pos;
            imgGift.transform.localScale = scale;
		}
	}

	void OnGift(int item)
	{
		// A gift that arrives mid-flight keeps the current start and target and restarts the
		// flight for the new item, so only the latest item's hit lands.
		if(shotGift <= 0f)
		{
            posGift = imgGift.transform.position;
			destGift = canvas.transform.position;
		}
		itemIndex = item;
		shotGift = 1f;
	}
}
