/*
 * Shows one history row per tenth level, where index 0 is level 10 and index 4 is level 50. It
 * shows the current time and the previous record, or a dash when that record is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHistoryListItem : UIListItem
{
    public Text txtLevel;
    public Text txtHigh;
    public Text txtCurrent;
    
    private int level;

    public override void UpdateData(int index)
    {
        base.UpdateData(index);
        txtLevel.text = ((index + 1) * 10).ToString("N0");
        txtCurrent.text = TimeManager.ToString(AppData.LevelHistory[index], TimeManager.TimeFormat.HMS);
        txtHigh.text = AppData.LevelHistoryPrev[index] == 0 ? "-" : TimeManager.ToString(AppData.LevelHistoryPrev[index], TimeManager.TimeFormat.HMS);
    }
}
