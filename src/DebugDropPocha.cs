using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug panel that queues a chosen character ID into the drop stock.
/// </summary>
public class DebugDropPocha : PopMsgAnimation
{
	[SerializeField] Dropdown dropCharaName;
	[SerializeField] Text textCharaName;

	/// <summary>
	/// 現在のIDを覚えておく
	/// </summary>
	private string currentID;

	// Use this for initialization
	void Start()
	{
		// 文字列を当てる
		OnValueChanged(0);

		// リスナー追加
		dropCharaName.onValueChanged.AddListener(OnValueChanged);

		// マスタデータを使い、プルダウンを拡充する
		for (int i = 0; i < GlobalDB.pochadbdatas.Length; i++)
		{
			// Options are appended in master-data order, so a dropdown index maps straight to
			// pochadbdatas, which OnValueChanged relies on.
			dropCharaName.options.Add(new Dropdown.OptionData() { text = GlobalDB.pochadbdatas[i].Name_jp });
		}

		// 再描画
		dropCharaName.RefreshShownValue();


	}

	/// <summary>
	/// プルダウン用
	/// </summary>
	/// <param name="result"></param>
	public void OnValueChanged(int result)
	{
		textCharaName.text = GlobalDB.pochadbdatas[result].ID;
		this.currentID = GlobalDB.pochadbdatas[result].ID;
	}

	/// <summary>
	/// 作成ボタン
	/// </summary>
	public void CreatePocha()
	{
		// Each press appends again, so duplicate IDs are allowed.
		PlayerData.DropStockList.Add(currentID);
	}

	/// <summary>
	/// 閉じるボタン
	/// </summary>
	public void BtnClose()
	{
		// 閉じるアニメーションを呼ぶ
		ClosePanel();
	}

}
