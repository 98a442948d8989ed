/*
 * Shows a pocha's detail panel: marks the entry as read, spawns its model under pPos, fills name,
 * description and drop count, and builds a share message. Dragging spins the model, and a quick
 * tap plays a bouncing scale effect with a sound. Sharing captures a screenshot named after the
 * ID, waits for the file, then hands it to the share plugin. Destroying the panel deletes that
 * file and raises OnClosePanel.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class LibraryPochaDetail : MonoBehaviour ,IPointerDownHandler,IDragHandler,IPointerUpHandler
	{
        [SerializeField] private Text pName			= null;
        [SerializeField] private Text pText 		= null;
        [SerializeField] private Text pSource       = null;
        [SerializeField] private Transform pPos     = null;
        
		private float touchModelStartTime;
		private bool isPunchAnime;
        private string ID = string.Empty;
        private string snsMessage = string.Empty;

        private UnityEvent onClosePanel = new UnityEvent();
        public UnityEvent OnClosePanel
        {
            get
            {
                return onClosePanel;
            }
        }
        
		public void SetID(string pid)
        {			
            PochadbData data = GlobalDB.pochadbdatas.First(p => p.ID == pid);

            // Setting this flag is what makes LibraryPocha destroy the entry's new marker the next
            // time the list is built.
            if (!PlayerData.psavedata.PPochaData[pid].IsCheckLibrary)
            {
				// 未読ステータスを既読にする
                PlayerData.psavedata.PPochaData[pid].IsCheckLibrary = true;
            }
            // Pochaのモデル
            if (pPos != null)
            {
                var obj = Instantiate(Resources.Load("Pochas/" + pid)) as GameObject;
                obj.GetComponent<Pocha>().LibraryMode();
                // Removing the Rigidbody keeps physics from moving the display model.
                Destroy(obj.GetComponent<Rigidbody>());
                obj.SetLayer(LayerMask.NameToLayer("UI"), true);

                // Parenting without keeping world position, then zeroing local position, centres
                // the model on pPos before any per-model adjustment.
                obj.transform.SetParent(pPos, false);
                obj.transform.localPosition = Vector3.zero;
                if (obj.GetComponent<LibraryPochaAdjustment>() != null)
                {
                    obj.GetComponent<LibraryPochaAdjustment>().AdjustPostion();
                }
            }
            
            // ぽちゃ名
            if (pName != null)
			{
				pName.text = GlobalDB.GetLocalizePochaName(data);
			}
            
            // 説明文
            if (pText != null)
			{
                pText.text = GlobalDB.GetLocalizePochaDescription(data);
            }
            
            // 落とした回数
            int dropCount;
            if(pSource != null)
            {
				dropCount = PlayerData.psavedata.PPochaData[pid].NumPocha;
				// The clamp caps the display, so 1234567 shows as 999999.
				dropCount = Mathf.Clamp(dropCount, 0, 999999);
                pSource.text = "落とした数 : " + dropCount;
            }

			ID = data.ID;

			// Spaces are removed so the name forms a single hashtag.
			string data_name = data.Name_jp.Replace(" ", string.Empty);
			snsMessage = "#" + data_name + " を仲間にしたよ！ " + "#ぽちゃだまみれ #サンプルカンパニー";
        }
        

        public void ClosePanel ()
        {
			Destroy (gameObject);
        }
        
        /// <summary>
        /// The screenshot path depends on ID, so the file is removed before listeners hear that the
        /// panel closed.
        /// </summary>
        void OnDestroy()
		{
			if (System.IO.File.Exists(imagePath))
			{
				System.IO.File.Delete(imagePath);
			}
			OnClosePanel.Invoke();
		}

		public void OnDrag(PointerEventData eventData)
		{
			Vector2 delta = eventData.delta;

			// Rotate
			var rotX = delta.x * -0.5f;
			var rotY = 0f;

			pPos.Rotate(rotY, rotX, 0, Space.World);
		}
		public void OnPointerUp(PointerEventData eventData)
		{
			// Real time keeps the tap length independent of time scale; a press shorter than 0.5
			// seconds counts as a tap.
			var nowTime = Time.realtimeSinceStartup;
			var touchTime = nowTime - touchModelStartTime;

			if (touchTime < 0.5f && !isPunchAnime)
			{
				// The flag blocks a new bounce until FinishPunchAnime runs on completion;
				// SetUpdate(true) lets the tween ignore time scale.
				isPunchAnime = true;
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_MenuButton);
				pPos.GetComponent<RectTransform>().DOPunchScale(Vector3.one * 10f, 1f, 5, 1f).SetUpdate(true).OnComplete(FinishPunchAnime);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			touchModelStartTime = Time.realtimeSinceStartup;
		}

		public void FinishPunchAnime()
		{
			isPunchAnime = false;
		}

		private string imagePath
		{
			get
			{
				return Application.persistentDataPath + "/" + ID + ".png";
			}
		}

		private System.Collections.IEnumerator TextureToPng()
		{
			// The screenshot is written at the end of the frame, so the share waits for this
			// capture's file; an earlier capture's file is removed first.
			System.IO.File.Delete(imagePath);
			Application.CaptureScreenshot(ID + ".png");
			// Polls once per frame until the file at imagePath exists, then shares it with the
			// message and reports the share.
			while (!System.IO.File.Exists(imagePath))
			{
				yield return null;
			}
			SocialConnector.SocialConnector.Share(snsMessage, string.Empty, imagePath);
			PlayerData.AnalyticsSendSocialShare("PochaLibrary");
		}
        
        public void PostSNS()
		{
			StartCoroutine (TextureToPng ());
		}

		/// <summary>
		/// Strips newlines, escapes the message and opens a tweet page in the browser, with the
		/// link parameter left empty.
		/// </summary>
		private void Twitter(string msg)
		{
			string str = msg.Replace("\n", string.Empty);
			string url = "http://twitter.com/intent/tweet?url={0}&text={1}";
			string urlStr = string.Empty;

			string result = string.Format(url, WWW.EscapeURL(urlStr), WWW.EscapeURL(str));
			Application.OpenURL(result);
		}

		private void Facebook(string msg)
		{
			string str = msg.Replace("\n", string.Empty);
			string urlStr = string.Empty;
            string url = "http://www.facebook.com/sharer.php?s=100&p[url]={0}&p[title]={1}&m2w";

			string result = string.Format(url, WWW.EscapeURL(urlStr), WWW.EscapeURL(str));
			Application.OpenURL(result);
		}

		private void Line(string msg)
		{
			string str = msg.Replace("\n", string.Empty);
			string url = "http://line.naver.jp/R/msg/text/?{0}";
			string urlStr = string.Empty;

			string result = string.Format(url, WWW.EscapeURL(str + urlStr));
			Application.OpenURL(result);

		}

	}
