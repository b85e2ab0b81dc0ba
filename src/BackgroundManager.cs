/*
 * Swaps the sprite on this object's SpriteRenderer, either to a random pick from one of two sprite
 * arrays or to a given sprite. Each swap remembers the previous sprite so that Restore can undo
 * one change. Awake registers the static Instance and shows a first random background.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public static BackgroundManager Instance { get; private set; }

    public Sprite[] backgrounds;
    public Sprite[] backgroundsTrip;

    SpriteRenderer sr;
    Sprite lastBackground;
    int lastBack = -1;
    int lastTrip = -1;

    void Awake()
    {
        Instance = this;
        sr = GetComponent<Renderer>() as SpriteRenderer;
        Change();
    }

    public void Change()
    {
        lastBackground = sr.sprite;
        int random;
        // Re-rolls until the pick differs from the last one, except when there is only one sprite,
        // where it would otherwise loop forever.
        do
        {
            random = UnityEngine.Random.Range(0, backgrounds.Length);
        } while (random == lastBack && backgrounds.Length > 1);
        lastBack = random;
        sr.sprite = backgrounds[lastBack];
    }

    public void Change(Sprite sprite)
    {
        lastBackground = sr.sprite;
        sr.sprite = sprite;
    }

    public void ChangeTrip()
    {
        lastBackground = sr.sprite;
        int random;
        do
        {
            random = UnityEngine.Random.Range(0, backgroundsTrip.Length);
        } while (random == lastTrip && backgroundsTrip.Length > 1);
        lastTrip = random;
        sr.sprite = backgroundsTrip[lastTrip];
    }

    public void Restore()
    {
        sr.sprite = lastBackground;
    }
}
