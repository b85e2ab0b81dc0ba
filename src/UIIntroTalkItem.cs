/*
 * A speech bubble in the intro. It either types its text one character per physics step or shows
 * it at once, then sizes the bubble and its row to the text.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIIntroTalkItem : MonoBehaviour
{
    public Text txtTalk;
    public LayoutElement imgTalk;
    public LayoutElement layout;
    public bool left;
    
    private string talk;
    
    public void Talk(string talk, bool immediately = false)
    {
        txtTalk.text = string.Empty;
        this.talk = talk;
        if (!immediately)
            StartCoroutine(AnimTalk());
        else
            StartCoroutine(AnimEnd());
    }

    private IEnumerator AnimEnd()
    {
        txtTalk.text = string.Empty;
        // The bubble is measured a physics step after the text is set, using the text rect's size
        // at that point.
        yield return new WaitForFixedUpdate();
        txtTalk.text = talk;
        
        yield return new WaitForFixedUpdate();
        // The bubble is 110 wider and 20 taller than the text, and the row adds 30 for left
        // bubbles or 10 for the others.
        imgTalk.preferredWidth = txtTalk.rectTransform.rect.width + 110;
        imgTalk.preferredHeight = txtTalk.rectTransform.rect.height + 20;
        layout.preferredHeight = imgTalk.preferredHeight + (left ? 30 : 10);
    }

    private IEnumerator AnimTalk()
    {
        for (int i = 0; i < talk.Length; i++)
        {
            yield return new WaitForFixedUpdate();

            txtTalk.text += talk[i];

            imgTalk.preferredWidth = txtTalk.rectTransform.rect.width + 110;
            imgTalk.preferredHeight = txtTalk.rectTransform.rect.height + 20;
            layout.preferredHeight = imgTalk.preferredHeight + (left ? 30 : 10);
        }

        // Only the typed path reports the end to IntroPanel; AnimEnd doesn't.
        IntroPanel.Instance.OnTalkEnd();
    }
}
