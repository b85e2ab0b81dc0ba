/*
 * Fills one label and value on a girl's info panel. Indexes 4 and 5 show the meet and trip counts.
 * Every other index reads its value from the Girls sheet row girl + 2 and its localized title from
 * row 1, both in column index + 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoItem : MonoBehaviour
{
    public Text txtName;
    public Text txtContent;

    public void UpdateData(int index, int girl)
    {
        string content = string.Empty;
        string title = string.Empty;
        switch (index)
        {
        case 4:
            title = GoogleDocsLocalization.Instance.Get("meet");
            content = AppData.GetGirlMeet(girl).ToString("N0");
            break;
        case 5:
            title = GoogleDocsLocalization.Instance.Get("trip");
            content = AppData.GetGirlTrip(girl).ToString("N0");
            break;
        default:
            content = SA.GoogleDoc.API.GetValue<string>("Girls", girl + 2, index + 3, 0);
            title = GoogleDocsLocalization.Instance.Get(SA.GoogleDoc.API.GetValue<string>("Girls", 1, index + 3, 0));
            break;
        }

        txtContent.text = content;
        txtName.text = title;
    }
}
