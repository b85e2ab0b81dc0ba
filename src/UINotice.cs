/*
 * A single-line notice; newlines in the message become spaces, and ShowLocalizedText looks up a
 * key first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotice : MonoBehaviour
{
    public static UINotice Instance { get; private set; }

    public Text txtNotice;

    private void Awake()
    {
        Instance = this;
    }

    public void Show(string message)
    {
        txtNotice.text = message.Replace("\n", " ");
    }

    public void ShowLocalizedText(string key)
    {
        Show(GoogleDocsLocalization.Instance.Get(key));
    }
}
