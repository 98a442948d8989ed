/*
 * Grants daily login rewards and pre-order gifts, one dialog at a time. Once the player reaches
 * the unlock level, CheckLoginBonus compares today's date with the saved last-login date. On a
 * first login or a new day, it copies a reward list into giveItems. GiveItem grants the head item
 * and opens a dialog. The dialog's close callback removes that item and calls GiveItem again, so
 * rewards chain until the list is empty, and then reserve gifts are checked. CheckReserveItem
 * queues gifts into inputIdItems, and InputIdItem drains that queue with the same dialog-callback
 * loop.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// ログインボーナスのアイテム
/// </summary>
public class LoginBonusItem
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="param"></param>
    public LoginBonusItem(LoginBonusItemType itemType, int param)
    {
        ItemType = itemType;
        Param = param;
    }

    public LoginBonusItemType ItemType { get; set; }
    public int Param { get; set; }
}

/// <summary>
/// ID入力でもらえるアイテム
/// </summary>
public class InputIDItem
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="param"></param>
    public InputIDItem(InputIDItemType itemType, string param)
    {
        ItemType = itemType;
        Param = param;
    }

    public InputIDItemType ItemType { get; set; }
    public string Param { get; set; }
}

/// <summary>
/// The check runs from Start. Both lists act as queues: the head element is the item currently
/// granted and shown.
/// </summary>
public class LoginBonus : MonoBehaviour
{
    /// <summary>
    /// The list is filled with a copy of a GlobalDB list on each check, so removing delivered items
    /// leaves the source list unchanged.
    /// </summary>
    private List<LoginBonusItem> giveItems;
    private List<InputIDItem> inputIdItems = new List<InputIDItem>();

    private void Start()
    {
        CheckLoginBonus();
    }

    /// <summary>
    /// ログインボーナスチェック
    /// </summary>
    public void CheckLoginBonus()
    {
        if (PlayerData.psavedata.PlayerLevel >= GlobalDB.LOGINBONUS_UNLOCKLEVEL)
        {
            DateTime today = DateTime.Now;
            // The time of day is dropped so the comparison counts calendar days. For example,
            // logins at 23:59 and at 00:01 the next day are one day apart.
            DateTime todayDate = new DateTime(today.Year, today.Month, today.Day);

            // An empty saved string marks a player who has never had a login bonus. That player
            // gets the first-login list instead of the daily one.
            if (PlayerData.psavedata.LastLoginTime == string.Empty)
            {
                // 初回ログイン
                giveItems = new List<LoginBonusItem>(GlobalDB.FIRSTLOGINBONUS_ITEM_LISTS);
                // The date is saved before any item is granted, so a later check on the same day
                // takes the else branch.
                PlayerData.psavedata.LastLoginTime = todayDate.ToString("yyyy/MM/dd");
                GiveItem();
            }
            else
            {
                giveItems = new List<LoginBonusItem>(GlobalDB.LOGINBONUS_ITEM_LISTS);

                // Only a strictly later date, where CompareTo returns 1, grants the bonus. The
                // same day or an earlier date goes straight to the reserve gift check.
                DateTime lastLoginDate = DateTime.Parse(PlayerData.psavedata.LastLoginTime);

                // 前回ログイン日よりも日付が進んでいたらボーナスを配布
                if (todayDate.CompareTo(lastLoginDate) == 1)
                {
                    // 日付更新
                    PlayerData.psavedata.LastLoginTime = todayDate.ToString("yyyy/MM/dd");
                    GiveItem();
                }
                else
                {
                    CheckReserveItem();
                }
            }
        }
    }

    /// <summary>
    /// アイテムを配布する
    /// </summary>
    private void GiveItem()
    {
        // 配布アイテムなければ予約特典チェックへ
        if (giveItems.Count > 0)
        {
            // Only the head item is handled here. The rest wait until this item's dialog closes
            // with a true result. An item type without a case grants nothing and opens no dialog,
            // which ends the chain.
            switch (giveItems[0].ItemType)
            {
                case LoginBonusItemType.PochaCoin:
                    PlayerData.psavedata.Coin += giveItems[0].Param;
                    ShowLoginBonusPanel("毎日\nプレゼント", "ぽちゃコイン\n" + giveItems[0].Param.ToString() + "枚ゲット");

                    break;

                case LoginBonusItemType.MagicalCandy:
                    PlayerData.psavedata.MagicalCandy += giveItems[0].Param;
                    ShowLoginBonusPanel("毎日\nプレゼント", "マジカルキャンディ\n" + giveItems[0].Param.ToString() + "個ゲット");

                    break;

                case LoginBonusItemType.PresentBox:

                    // Here Param is a count. For example, a Param of 3 adds three copies of the
                    // same ID to the drop stock.
                    for( int i=0; i< giveItems[0].Param;i++)
                    {
                        // プレゼントボックスIDは 0043 で固定
                        PlayerData.DropStockList.Add("ID_POCHA_0043");
                    }
                    ShowLoginBonusPanel("毎日\nプレゼント", "プレゼントボックス\n" + giveItems[0].Param.ToString() + "個ゲット");

                    break;

                // FirstLogin grants candy just as MagicalCandy does, but shows a different title.
                case LoginBonusItemType.FirstLogin:
                    PlayerData.psavedata.MagicalCandy += giveItems[0].Param;
                    ShowLoginBonusPanel("初回毎日\nプレゼント", "マジカルキャンディ\n" + giveItems[0].Param.ToString() + "個ゲット");

                    break;
            }
        }
        else
        {
            // This branch is reached when the list is empty, either from the start or after the
            // last dialog closes, so reserve gifts always come after the login rewards.
            CheckReserveItem();
        }
    }

    /// <summary>
    /// ログインボーナスパネルを表示
    /// </summary>
    /// <param name="_title"></param>
    /// <param name="_msg"></param>
    private void ShowLoginBonusPanel(string _title, string _msg)
    {
        //ログインボーナスを表示
        GameObject messageObj = Instantiate(Resources.Load("System/ConfirmationTitleMessage")) as GameObject;
        // Passing false to SetParent keeps the prefab's local layout under this object instead of
        // keeping its world position.
        messageObj.transform.SetParent(this.gameObject.transform, false);
        messageObj.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
        // CompleteClosePanle is the close callback. On a false result the current item stays at
        // the head of giveItems, and the chain stops.
        messageObj.GetComponent<SelectMessage>().Init(_msg, _title, CompleteClosePanle);
    }

    /// <summary>
    /// 表示が終了した
    /// </summary>
    /// <param name="_result"></param>
    public void CompleteClosePanle(bool _result)
    {
        // ポチャコイン下記出し終了したかどうか
        if (_result)
        {
            // 下記出し済みリストを消去
            giveItems.RemoveAt(0);

            //次の下記出し物を表示する
            GiveItem();
        }
    }

    /// <summary>
    /// 事前予約した人に下記を出す処理
    /// </summary>
    public void CheckReserveItem()
    {
        // The loop walks a copy of the keys, which lets it update the dictionary's values as it
        // goes.
        List<string> reserveKeys = new List<string>(PlayerData.psavedata.UsedExItemID.Keys);

        foreach (var reserveKey in reserveKeys)
        {
            // falseの場合は下記がまだ出していない
            if (!PlayerData.psavedata.UsedExItemID[reserveKey])
            {
                // A false value means the gift for that key has not been given yet. Keys other
                // than the two reserve gifts are skipped and left unchanged.
                if (reserveKey == GlobalDB.RESERVE_GIFT_3000)
                {
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.MagicalCandy, "10"));
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.MagicalCandy, "10"));
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.RelesePochadama, "ID_POCHA_0055"));

                    // 下記出し済みチェックをtrueに
                    PlayerData.psavedata.UsedExItemID[reserveKey] = true;
                }
                else if (reserveKey == GlobalDB.RESERVE_GIFT_5000)
                {
                    // The larger tier gets the smaller tier's three items plus a second character
                    // and 20 more candy. Each key is marked true as soon as its items are queued,
                    // before any dialog is shown.
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.MagicalCandy, "10"));
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.MagicalCandy, "10"));
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.RelesePochadama, "ID_POCHA_0055"));
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.RelesePochadama, "ID_POCHA_0056"));
                    this.inputIdItems.Add(new InputIDItem(InputIDItemType.MagicalCandy, "20"));

                    // 下記出し済みチェックをtrueに
                    PlayerData.psavedata.UsedExItemID[reserveKey] = true;
                }
            }
        }
        //次の下記出し物を表示する
        InputIdItem();
    }

    /// <summary>
    /// IDから入れるアイテム
    /// </summary>
    private void InputIdItem()
    {
        // 下記出し物なければ終了
        if (this.inputIdItems.Count > 0)
        {
            // Params are strings: a number for candy and a character ID for a release. A type
            // without a case grants nothing and ends the chain.
            switch (this.inputIdItems[0].ItemType)
            {
                case InputIDItemType.MagicalCandy:
                    // The amount is parsed from its string. For example, "10" adds 10 candy.
                    PlayerData.psavedata.MagicalCandy += int.Parse(this.inputIdItems[0].Param);
                    ShowGetItemPanel("マジカルキャンディ\n" + this.inputIdItems[0].Param + "個ゲット", "予約特典\nプレゼント");
                    break;

                case InputIDItemType.RelesePochadama:
                    // ポチャダマ解放
                    PlayerData.psavedata.PPochaData[this.inputIdItems[0].Param].IsReleasePocha = true;
                    // 初記憶時刻更新
                    PlayerData.psavedata.PPochaData[this.inputIdItems[0].Param].FirstGetTimePocha = System.DateTime.UtcNow;

                    // First throws when no database entry has this ID.
                    PochadbData pochadb = GlobalDB.pochadbdatas.First(p => p.ID == this.inputIdItems[0].Param);
                    // ラベル名からスペースを削除する
                    string tmpPochaName = pochadb.Name_jp.Replace(" ", string.Empty);
                    ShowGetItemPanel(tmpPochaName + "\nが仲間になりました", "予約特典\nプレゼント");

                    break;
            }
        }
    }

    /// <summary>
    /// アイテムゲットパネルを表示
    /// </summary>
    /// <param name="_msg"></param>
    /// <param name="_title"></param>
    private void ShowGetItemPanel(string _msg, string _title)
    {
        // アイテムゲットを表示
        GameObject messageObj = Instantiate(Resources.Load("System/ConfirmationTitleMessage")) as GameObject;
        messageObj.transform.SetParent(this.gameObject.transform, false);
        messageObj.GetComponent<SelectMessage>().IsIgnoreTimeScale = true;
        // The close callback removes the head item only on a true result and then shows the next
        // one. Once the queue is empty, nothing further happens.
        messageObj.GetComponent<SelectMessage>().Init(_msg,_title , CompleteInputIDItemClosePanle);
    }

    /// <summary>
    /// 表示が終了した
    /// </summary>
    /// <param name="_result"></param>
    public void CompleteInputIDItemClosePanle(bool _result)
    {
        // アイテム付与表示し終了したかどうか
        if (_result)
        {
            // 下記出し済みリストを消去
            this.inputIdItems.RemoveAt(0);
            //次のアイテム付与表示をする
            InputIdItem();
        }
    }
}
