/*
 * Drives a single tappable present box through its animations: a fall into place, an idle bounce,
 * opening and leaving the frame. Clicks are forwarded to EventOpenBox, but only after the landing
 * animation has finished. The hit or miss effect follows IsTrueBox, which is set by
 * PresentBoxManager.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class PresentBox : MonoBehaviour,IPointerClickHandler
{
	[SerializeField]GameObject boxObj,topObj;
	Tweener tw;
	GameObjectEvent eventOpenBox=new GameObjectEvent();
	bool isInit;

	public bool IsTrueBox{get;set;}
	public GameObjectEvent EventOpenBox{
		get{ 
			return eventOpenBox;
		}
		set{ 
			eventOpenBox=value;
		}
	}

	void Start ()
	{
		// Starts the box 1100 units along its local up direction, so that DropBox can move it down
		// to its slot's origin.
		gameObject.transform.localPosition=Vector3.Normalize(transform.InverseTransformVector(Vector3.up))*1100f;
	}

	public void DropBox()
	{
		Sequence sequence=DOTween.Sequence();
		// SetDelay applies to the whole sequence: after 0.5 s the box falls for 0.3 s, squashes
		// and recovers, then starts idling.
		sequence.Append(gameObject.transform.DOLocalMove(Vector3.zero, 0.3f, false)).SetDelay(0.5f)
		.Append(gameObject.transform.DOScale(new Vector3(1.3f,0.5f,1.3f),0.2f))
		.Append(gameObject.transform.DOScale(new Vector3(1f,1f,1f),0.2f)).OnComplete(Idle);
	}

	public void FrameOut()
	{
		Vector3 exitVec=Vector3.Normalize(topObj.transform.InverseTransformVector(Vector3.down))*1100f;
		gameObject.transform.DOLocalMove(exitVec, 0.3f, false).SetDelay(2f);
	}

	void Idle()
	{
		// Loops forever until OpenBox kills it. isInit is set only here, so taps during the fall
		// are ignored.
		tw = gameObject.transform.DOScaleY(0.8f,1f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutSine);
		isInit=true;
	}

	public void OpenBox()
	{
		// Kill(true) completes the idle tween before stopping it, so the squash starts from the
		// tween's end scale.
		tw.Kill(true);
		Sequence sequence=DOTween.Sequence();
		Vector3 upVec=Vector3.Normalize(topObj.transform.InverseTransformVector(Vector3.up))*2f;
		sequence.Append(gameObject.transform.DOScale(new Vector3(1.3f,0.5f,1.3f),1f))
		.Append(gameObject.transform.DOScale(new Vector3(1f,1f,1f),0.2f))
		.Join(topObj.transform.DOLocalMoveY(2f, 0.2f, false).SetDelay(0.1f));
		if(IsTrueBox){
			var effect=Instantiate(Resources.Load<GameObject>("Effects/PBoxTrueEffect"));
			effect.transform.SetParent(boxObj.transform,true);
			effect.transform.localPosition=Vector3.zero;
			effect.transform.localScale=Vector3.one;
			effect.transform.localRotation=Quaternion.EulerAngles(0,0,0);
		}else{
			var effect=Instantiate(Resources.Load<GameObject>("Effects/PBoxFalseEffect"));
			effect.transform.SetParent(boxObj.transform,false);
			effect.transform.localPosition=Vector3.up*1.14f;
			effect.transform.localScale=Vector3.one;
			effect.transform.localRotation=Quaternion.EulerAngles(0,0,0);
		}
	}

	public void SetPBoxType(int pBoxLevel)
	{
		Material mat = Resources.Load("Bonus/tex_pbox"+pBoxLevel.ToString()) as Material;
		boxObj.GetComponent<Renderer>().material=mat;
		topObj.GetComponent<Renderer>().material=mat;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Passes its own GameObject so the listener knows which box was tapped.
		if(isInit){
			EventOpenBox.Invoke(gameObject);
		}
	}
}
