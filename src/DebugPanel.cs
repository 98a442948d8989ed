/*
 * Debug menu panel that toggles the static force-event flag and can reset the save data, unlock
 * all of it, or unlock it up to v1. Each of those three buttons spawns the SelectMessage prefab
 * under this panel with a yes/no question. It also passes a callback that calls the matching
 * PlayerData method only when the answer is true.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DebugPanel : PopMsgAnimation
{
	// フォーセットモード
	public static bool IsDebugForceEvent { get; set; }

	/// <summary>
	/// Looked up by name in Start, so every After* callback requires a scene object named
	/// PlayerData with that component.
	/// </summary>
	PlayerData pData;

	/// <summary>
	/// アイドルモードに移るかどうかのトグル
	/// </summary>
	[SerializeField] Toggle toggleForceEvent;

	private void Start()
	{
		// The flag is static, so it outlives this panel; seeding the toggle from it makes a
		// reopened panel show the last setting.
		toggleForceEvent.isOn = IsDebugForceEvent;

		pData = GameObject.Find("PlayerData").GetComponent<PlayerData>();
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
	/// アイドルモードに移る設定
	/// </summary>
	public void ChengeForceEventSetting()
	{
		// MainDebugUI reads this flag only in its Start, so a change affects game screens created
		// afterwards, not one already running.
		IsDebugForceEvent = toggleForceEvent.isOn;
	}

	/// <summary>
	/// リセットボタン
	/// </summary>
	public void InitData()
	{
		GameObject obj = Instantiate(Resources.Load("System/SelectMessage")) as GameObject;
		obj.transform.SetParent(this.gameObject.transform, false);
		obj.GetComponent<SelectMessage>().Init("セーブデータを\n初期化しますか？", AfterInitData);
	}

	public void AfterInitData(bool _result)
	{
		if (_result)
		{
			pData.CreateSaveData();
		}
	}

	/// <summary>
	/// 解放ボタン
	/// </summary>
	public void AllOpenData()
	{
		GameObject obj = Instantiate(Resources.Load("System/SelectMessage")) as GameObject;
		obj.transform.SetParent(this.gameObject.transform, false);
		obj.GetComponent<SelectMessage>().Init("セーブデータを\n全解放しますか？", AfterAllOpenData);
	}

	public void AfterAllOpenData(bool _result)
	{
		if (_result)
		{
			pData.CreateAllOpenSaveData();
		}
	}

	public void V1OpenData()
	{
		GameObject obj = Instantiate(Resources.Load("System/SelectMessage")) as GameObject;
		obj.transform.SetParent(this.gameObject.transform, false);
		obj.GetComponent<SelectMessage>().Init("セーブデータを\nv1まで解放しますか？", Afterv1OpenData);
	}

	public void Afterv1OpenData(bool _result)
	{
		if (_result)
		{
			pData.Createv1OpenSaveData();
		}
	}
}
