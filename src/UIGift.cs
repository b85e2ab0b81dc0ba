/*
 * One item's gift on the play field. It waits a random cooldown, flies to a point just below the
 * root's position, deals damage and flies back. Refresh binds it to an item and registers it in a
 * shared 30-slot table, which Buy uses to reveal it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGift : MonoBehaviour
{
	public Image imgGift;
	public GameObject effect;

    static UIGift[] gifts = new UIGift[30];
	
    Vector3 posGift;
    Vector3 scaleGift;
    Vector3 destGift;

    float shotGift;
    float curCooltime;
    float cooltime = 2f;

    public float Interval { get; set; }
    
    public int Index { get; private set; }
    public bool IsActive { get; private set; }

	void Start()
	{
		scaleGift = transform.localScale;
		destGift = transform.root.transform.position;
        destGift.y--;
	}

    void Update()
    {
        float deltaTime = Time.deltaTime;
        
        if(GamePanel.Instance.Visible == false)
            return;

        // An active skill 2 speeds the cooldown by skill 3's damage as a percentage: 50 makes it
        // drain 1.5 times as fast.
        curCooltime -= deltaTime * (1f + (SkillManager.Instance.IsActivated(2) ? (float)(DataManager.Skill.Damage(3)/100.0) : 0f));

        if(curCooltime <= 0f && shotGift == 0f)
        {
            posGift = transform.position;
            shotGift = 1f;
        }

        if(shotGift > 0f)
		{
			// The flight lasts 0.4 seconds.
			shotGift -= deltaTime * 2.5f;

            Vector3 pos = new Vector3(
			    Mathf.Lerp(destGift.x, posGift.x, shotGift),
			    Mathf.Lerp(destGift.y, posGift.y, shotGift),
                0);
			if(shotGift <= 0f)
			{
				// shotGift is at or below zero here, so subtracting it adds the overshoot to the
				// next wait.
				curCooltime = cooltime = Random.Range(1f, 3f) - shotGift;

                // Damage scales with the new cooldown, so a longer wait hits harder.
                double damage = DataManager.Item.Damage(Index) * cooltime;
				GirlManager.Instance.Current.Damage(damage, false, true);

                if(Index < 10)
                    EffectManager.Instance.Effect(EffectManager.eType.Gift);

				pos = posGift;
				shotGift = 0f;
			}

            transform.position = pos;
		}
    }

    public void Refresh(int index = -1)
    {
        // Only a positive index replaces Index; 0 or the default -1 keeps the current one.
        if(index > 0)
			Index = index;

		imgGift.overrideSprite = ResourceCache.Load<Sprite>("Atlas/AtlasItem", string.Format("{0}_", SA.GoogleDoc.API.GetValue<string>("Item", 1, (Index+1) * 2 + 1, 0)));
        gameObject.SetActive(AppData.ItemLevel[Index] > 0);
        effect.SetActive(AppData.ItemLevel[Index] > 0);
        curCooltime = cooltime = Random.Range(1f, 3f);

        gifts[Index] = this;
    }

    public static void Buy(int index)
    {
        gifts[index].gameObject.SetActive(true);
        gifts[index].effect.SetActive(true);
    }
}
