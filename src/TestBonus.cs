/*
 * Debug panel that queues one bonus into the saved bonus stock per button press. The button
 * supplies an integer index that picks the bonus type, and the type's name is logged.
 */
using UnityEngine;

public class TestBonus : PopMsgAnimation
{
    // Use this for initialization
    void Start()
    {
        // Opened with no close callback, so nothing is notified when this panel closes.
        OpenPanel(null);
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    public void BtnClose()
    {
        // 閉じるアニメーションを呼ぶ
        ClosePanel();
    }

    /// <summary>
    /// ボーナスの種類を入れる
    /// </summary>
    /// <param name="no"></param>
    public void SetBonusNo(int no)
    {
        // Indexes 0–9 map to the bonus types in the order listed; any other index adds nothing and
        // logs nothing. Each press adds one more entry, so pressing a button three times queues
        // that bonus three times.
        switch (no)
        {
            // ダブルタイム
            case 0:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.DoubleTime);
                // Each log line repeats the enum member just added, so the console shows which
                // index a button sent.
                Debug.Log("DoubleTime");
                break;
            // ピルティ
            case 1:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PirtyTime);
                Debug.Log("PirtyTime");
                break;
            // スーパーピルティ
            case 2:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.SuperPirtyTime);
                Debug.Log("SuperPirtyTime");
                break;
            // ターゲットシューティング
            case 3:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.TargetShooting);
                Debug.Log("TargetShooting");
                break;
            // プレゼント1
            case 4:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentChance1);
                Debug.Log("PresentChance1");
                break;
            // プレゼント2
            case 5:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentChance2);
                Debug.Log("PresentChance2");
                break;
            // プレゼント3
            case 6:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentChance3);
                Debug.Log("PresentChance3");
                break;
            // プレゼント4
            case 7:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentChance4);
                Debug.Log("PresentChance4");
                break;
            // プレゼント5(透過)
            case 8:
                // Index 8 queues PresentNoMovie and index 9 queues PresentMovie, the last two
                // cases handled.
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentNoMovie);
                Debug.Log("PresentNoMovie");
                break;
            // プレゼント6（動画）
            case 9:
                PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentMovie);
                Debug.Log("PresentMovie");
                break;
        }
    }
}
