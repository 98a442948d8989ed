/*
 * Runs the home screen's opening sequence and its path into the game. On the first Awake, tracked
 * by the static isOnce flag, five character images drop in with a sound each while the camera pans
 * and zooms out. When the camera finishes, ShowUI fades in the title and the canvas group and
 * starts a looping squash on the start button. On later loads the intro is skipped and only the
 * normal BGM is started. ShowUI also handles a pending data transfer or else a one-time reserve
 * bonus from the launch URL query. GameStart fades the group out, unloads asset bundles and spawns
 * a loading prefab that loads the game scene.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class HomeManeger : MonoBehaviour
{

	[SerializeField] private CanvasGroup cGroup;
	[SerializeField] private GameObject cameraObj;
	[SerializeField] private GameObject btnStart;
	[SerializeField] private Image imgTitle;
    [SerializeField] private GameObject auMonthlyObj;
    [SerializeField] private GameObject auDayObj;
	[SerializeField] private List<GameObject> charaObjs = new List<GameObject>(); 
    /// <summary>
    /// Static, so it keeps its value across scene reloads within the running process;
    /// StartAnimation sets it to true, so the intro plays only on the first load.
    /// </summary>
    public static bool isOnce = false;

    void Awake() {
        // DOTween tweens run on scaled time by default, so with a timeScale of 0 the intro and
        // fades would not advance.
        Time.timeScale = 1.0f;
        Partytrack.start();
        if (!isOnce) {
			StartAnimation();
		} else {
			SingletonMonoBehaviour<SoundManager>.Instance.Play(AudioKey.BGM_Normal);
		}

        auMonthlyObj.SetActive(false);
        auDayObj.SetActive(false);
    }

	private void Start() {
		GlobalDB.currentScene = CurrentScene.Home;
    }
    public void GameStart() {
        // Input stays blocked for the one-second fade so the start button cannot fire twice;
        // AfterGameStart runs when the fade completes.
        cGroup.blocksRaycasts = false;
        cGroup.DOFade(0f, 1f).OnComplete(this.AfterGameStart);
    }

    public void AfterGameStart() {
        AssetBundleManager.Instance.Unload();
        ShowSceneLoading();
    }

    private void StartAnimation()
    {
        // Sets the hidden starting state. The button's (1.05, 0.95) scale is the opposite extreme
        // of the first step of the pulse loop in ShowUI.
        cGroup.blocksRaycasts = false;
        cGroup.alpha = 0.0f;
        imgTitle.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        btnStart.GetComponent<RectTransform>().localScale = new Vector3(1.05f, 0.95f, 1f);
        foreach (var charaObj in charaObjs)
        {
            // Lifts each character 1100 units up so that the moves below, which tween local Y to
            // 0, read as a drop.
            charaObj.GetComponent<RectTransform>().anchoredPosition = (Vector2.up * 1100);
        }

		// The camera starts offset and tight (orthographic size 276); seq2 moves it to x=0, y=0
		// and widens it to 560.
		cameraObj.transform.position = new Vector3(156.0f, -284.0f, -481.0f);
		cameraObj.GetComponent<Camera>().orthographicSize = 276;

        Sequence seq = DOTween.Sequence();
        // Indexes 0 to 4 are used directly, so charaObjs needs at least five entries. Characters 0
        // and 1 start together because of Join, and 2, 3 and 4 follow one after another. Character
        // 0 plays its sound when its bounce starts, and the others play theirs on landing.
        seq.Append(charaObjs[0].GetComponent<RectTransform>().DOLocalMoveY(0f, 1f)
            .SetEase(Ease.OutBounce)
            .SetDelay(0.5f)
            .OnStart(OnDropFinish));
        seq.Join(charaObjs[1].GetComponent<RectTransform>().DOLocalMoveY(0f, 0.3f).SetDelay(1f).OnComplete(OnDropFinish));
		seq.Append(charaObjs[2].GetComponent<RectTransform>().DOLocalMoveY(0f, 0.3f).OnComplete(OnDropFinish));
		seq.Append(charaObjs[3].GetComponent<RectTransform>().DOLocalMoveY(0f, 0.3f).OnComplete(OnDropFinish));
		seq.Append(charaObjs[4].GetComponent<RectTransform>().DOLocalMoveY(0f, 0.3f).OnComplete(OnDropFinish));

        Sequence seq2 = DOTween.Sequence();
        // seq2 runs alongside seq, with the move and the zoom joined over 2 seconds; ShowUI is
        // called only when both end.
        seq2.Append(cameraObj.transform.DOMove(new Vector3(0f, 0f, -481.0f), 2f).SetDelay(1.5f));
        seq2.Join(cameraObj.GetComponent<Camera>().DOOrthoSize(560f, 2f));
		seq2.OnComplete(ShowUI);

        isOnce = true;
	}

    void OnDropFinish() {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_Standing);
    }

	private void ShowUI() {
		// Checked before playing because ShowUI is also the close callback of the loading panels,
		// so the BGM may already be running.
		if (!SingletonMonoBehaviour<SoundManager>.Instance.IsPlaying(AudioKey.BGM_Normal)) {
			SingletonMonoBehaviour<SoundManager>.Instance.Play(AudioKey.BGM_Normal);
		}

        // A pending data transfer takes precedence, and the launch-URL bonus check runs only when
        // there is none.
        if (!CheckDataTransferProcess())
        {
            CheckSchemePram();
        }
        Sequence seq = DOTween.Sequence();
		seq.Append(imgTitle.DOFade(1f,1f));
		// Append returns the sequence, so OnComplete fires after both fades (title, then group)
		// and only then re-enables input.
		seq.Append(cGroup.DOFade(1f, 1f)).OnComplete(FinishAnimation);

		Sequence seq2 = DOTween.Sequence();
		// Each 1.5-second half swaps X and Y between 0.95 and 1.05. SetLoops(-1) applies to the
		// whole sequence because Join returns it, so the pulse repeats forever.
		seq2.Append(btnStart.GetComponent<RectTransform>().DOScaleY(1.05f, 1.5f));
		seq2.Join(btnStart.GetComponent<RectTransform>().DOScaleX(0.95f, 1.5f));
		seq2.Append(btnStart.GetComponent<RectTransform>().DOScaleY(0.95f, 1.5f));
		seq2.Join(btnStart.GetComponent<RectTransform>().DOScaleX(1.05f, 1.5f))
			.SetLoops(-1);
	}

    private void CheckSchemePram() {
        // A null result means there is no launch query, and nothing is granted.
        string str = CustomUrlSchemeAndroid.GetLaunchedUrlQuery(true);
        if (str != null)
        {
            if (str == GlobalDB.RESERVE_GIFT_3000)
            {
                // The presence of the key records the grant; the stored false value is not read
                // here. A repeated launch with the same query neither shows the dialog nor saves
                // again.
                if (! PlayerData.psavedata.UsedExItemID.ContainsKey(GlobalDB.RESERVE_GIFT_3000))
                {
                    PlayerData.psavedata.UsedExItemID.Add(GlobalDB.RESERVE_GIFT_3000, false);
                    ShowConfirmationTitleMessage("予約特典が\n反映されました", "プレゼント");
                    PlayerData.SaveToJson();
                }
            }
            else if (str == GlobalDB.RESERVE_GIFT_5000)
            {
                if (!PlayerData.psavedata.UsedExItemID.ContainsKey(GlobalDB.RESERVE_GIFT_5000))
                {
                    PlayerData.psavedata.UsedExItemID.Add(GlobalDB.RESERVE_GIFT_5000, false);
                    ShowConfirmationTitleMessage("予約特典が\n反映されました", "プレゼント");
                    PlayerData.SaveToJson();
                }
            }
        }
    }

    private bool CheckDataTransferProcess() {
		// PlayerPrefs.GetInt returns 0 for a missing key, so only an explicit 1 counts. The method
		// returns true even if the DataTransfer object is not found, which still skips the bonus
		// check.
		if (PlayerPrefs.GetInt("DataTransform") == 1)
		{
			GameObject dataTransferObj = GameObject.Find("DataTransfer");
			if (dataTransferObj != null)
			{
				dataTransferObj.GetComponent <DataTransfer>().ShowDataTransfer();
			}
			return true;
		}
		return false;
	}

	private void FinishAnimation() {
		cGroup.blocksRaycasts = true;
	}

	/// <summary>
	/// Plays BGM, spawns the loading prefab and starts its account check. Parenting with
	/// worldPositionStays false keeps the prefab's UI layout, and ShowUI runs when the panel
	/// closes.
	/// </summary>
	private void ShowLoading() {
		SingletonMonoBehaviour<SoundManager>.Instance.Play(AudioKey.BGM_Normal);
		GameObject loadingObj = Instantiate(Resources.Load("Home/Loading")) as GameObject;
        loadingObj.GetComponent<DataCheck>().NCMBCheckAccount();
		loadingObj.transform.SetParent(this.gameObject.transform, false);
		loadingObj.GetComponent<DataCheck>().OpenPanel(() => ShowUI());
	}

	/// <summary>
	/// Same prefab as ShowLoading, but it starts the game scene load instead of the account check.
	/// </summary>
	private void ShowSceneLoading() {
		GameObject loadingObj = Instantiate(Resources.Load("Home/Loading")) as GameObject;
        loadingObj.GetComponent<DataCheck>().LoadGameScene();
        loadingObj.transform.SetParent(this.gameObject.transform, false);
		loadingObj.GetComponent<DataCheck>().OpenPanel(() => ShowUI());
	}


	private void ShowConfirmationTitleMessage(string _msg, string _title) {
		GameObject selectPanel = Instantiate(Resources.Load("System/ConfirmationTitleMessage")) as GameObject;
		selectPanel.transform.SetParent(this.gameObject.transform, false);
		selectPanel.GetComponent<SelectMessage>().Init(_msg, _title);
	}
	public void LoadAssetBundle()
	{
		// Requests the "aupresent" bundle; the callback is empty, so success or error is ignored.
		AssetBundleManager.Instance.LoadAssetBundle(new string[] {
			"aupresent"
		}, delegate(bool isSuccess, string error)
		{
		});
	}
}
