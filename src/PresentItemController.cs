/*
 * Shows a one-shot reward popup that removes itself when done. Start hides the panel and moves
 * textSub and imageItem away from their resting spots. Then a single Get method fills the panel
 * for one reward kind: it plays the particle effect, destroys the children its layout does not
 * use, loads sprites and text-face textures from Resources, and builds a DOTween sequence. The
 * sequence pops the panel in, slides the parts back, waits, then spins and shrinks the whole
 * object and calls MyDestroy.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using System.Linq;

public class PresentItemController : MonoBehaviour
{
    /// <summary>
    /// Small reward icon used by the numeric layouts; it is destroyed by GetBonus and GetNewFace.
    /// </summary>
    [SerializeField] GameObject imageItem = null;
    /// <summary>
    /// Text showing the reward amount; its font material face texture is swapped to mark how large
    /// the amount is.
    /// </summary>
    [SerializeField] GameObject textMain = null;
    [SerializeField] GameObject textSub = null;
    /// <summary>
    /// Large image used only by GetBonus and GetNewFace; the numeric layouts destroy it.
    /// </summary>
    [SerializeField] GameObject imageMainItem = null;
    /// <summary>
    /// Panel container whose scale goes from zero to one when a Get method runs.
    /// </summary>
    [SerializeField] GameObject mainObj = null;
    [SerializeField] ParticleSystem getEffect = null;

    // Start is called before the first frame update
    void Start()
    {
        // The 456 shift to the right lets each Get sequence slide textSub in to local x 0.
        textSub.GetComponent<RectTransform>().anchoredPosition = new Vector2(456f,0);
        // imageItem starts 434 higher so the numeric layouts can drop it to local y 0.
        imageItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 434f);
        // Zero scale keeps the panel invisible until the first sequence step bounces it up to one.
        mainObj.GetComponent<RectTransform>().localScale = Vector3.zero;
    }

    public void GetBonus(PBonusType pb)
    {
        getEffect.Play();
        // The bonus layout shows only the large logo, so the number text and small icon are
        // removed. Call only one Get method per instance, since each one destroys parts that the
        // others use.
        Destroy(textMain);
        Destroy(imageItem);

        // First throws if no bonus record has this type. The matching record's Filename is used to
        // build the logo sprite path.
        var bd = GlobalDB.bonusdbdatas.First(p => p.PBONUSTYPE == pb);
        imageMainItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/logo/logo_" + bd.Filename);
        // SetNativeSize sizes the Image to the loaded sprite, and scale one then keeps that size.
        imageMainItem.GetComponent<Image>().SetNativeSize();
        imageMainItem.GetComponent<RectTransform>().localScale = Vector3.one;
        textSub.GetComponent<TextMeshProUGUI>().SetText("ボーナスGet");

        var seq = DOTween.Sequence();
        // The scale bounce and the text slide start together; the slide waits 0.2 s and ends at
        // 0.5 s, when the bounce also ends. The appended step waits 2 s, then turns a full circle
        // while the whole object shrinks to zero over 0.5 s. FastBeyond360 is what makes a 360
        // target spin instead of staying put.
        seq.
            Append(mainObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)).
            Join(textSub.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f).SetDelay(0.2f)).
            Append(gameObject.GetComponent<RectTransform>().DOLocalRotate(Vector3.back * 360, 0.5f, RotateMode.FastBeyond360).SetDelay(2)).
            Join(gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.5f)).
            OnComplete(MyDestroy);
    }

    public void GetNormalPocha(int point)
    {
        getEffect.Play();
        // Numeric layouts use the small icon plus the number, so the large image is removed.
        Destroy(imageMainItem);
        imageItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/item_pocha");
        imageItem.GetComponent<Image>().SetNativeSize();
        imageItem.GetComponent<RectTransform>().localScale = Vector3.one * 1.3f;
        textMain.GetComponent<TextMeshProUGUI>().SetText(point.ToString());
        textSub.GetComponent<TextMeshProUGUI>().SetText("ぽちゃドロップGet");

        var seq = DOTween.Sequence();
        // Same timeline as the bonus popup, plus the icon dropping to local y 0 in the first 0.3
        // s.
        seq.
            Append(mainObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)).
            Join(textSub.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f).SetDelay(0.2f)).
            Join(imageItem.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f)).
            Append(gameObject.GetComponent<RectTransform>().DOLocalRotate(Vector3.back * 360, 0.5f, RotateMode.FastBeyond360).SetDelay(2)).
            Join(gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.5f)).
            OnComplete(MyDestroy);

        Texture2D tex = null;

        // Tiers are checked from highest down, so the first threshold met wins; for example 55
        // fails 70, passes 50 and gets the high texture. Zero or a negative point gets the miss
        // texture.
        if (point >= 70)
        {
            //虹レアぽちゃドロップ
            tex = Resources.Load<Texture2D>("UI/text/rainbow");
           
        }
        else if (point >= 50)
        {
            //ハイレアぽちゃドロップ
            tex = Resources.Load<Texture2D>("UI/text/high");
            
        }
        else if (point >= 20)
        {
            //レアぽちゃドロップ
            tex = Resources.Load<Texture2D>("UI/text/normal");
            
        }
        else if (point > 0)
        {
            //ドロップ
            tex = Resources.Load<Texture2D>("UI/text/low");
            
        }
        else
        {
            //失敗
            tex = Resources.Load<Texture2D>("UI/text/miss");
            
        }
        // Reading fontMaterial gives this text its own material instance, so the face texture does
        // not change other texts that share the font.
        textMain.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
    }

    /// <summary>
    /// Uses the same layout as GetNormalPocha, but the rainbow face is always used whatever the
    /// point.
    /// </summary>
    public void GetRarePocha(int point)
    {
        getEffect.Play();
        Destroy(imageMainItem);
        imageItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/item_pocha");
        imageItem.GetComponent<Image>().SetNativeSize();
        imageItem.GetComponent<RectTransform>().localScale = Vector3.one * 1.3f;
        textMain.GetComponent<TextMeshProUGUI>().SetText(point.ToString());
        textSub.GetComponent<TextMeshProUGUI>().SetText("レアぽちゃドロップGet");

        var seq = DOTween.Sequence();
        seq.
            Append(mainObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)).
            Join(textSub.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f).SetDelay(0.2f)).
            Join(imageItem.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f)).
            Append(gameObject.GetComponent<RectTransform>().DOLocalRotate(Vector3.back * 360, 0.5f, RotateMode.FastBeyond360).SetDelay(2)).
            Join(gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.5f)).
            OnComplete(MyDestroy);

        Texture2D tex = Resources.Load<Texture2D>("UI/text/rainbow");

        textMain.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
        // Unlike the normal drop, the label text also gets the rainbow face.
        textSub.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
    }

    /// <summary>
    /// Shows a large icon looked up by id instead of a number, so the number text and small icon
    /// are removed.
    /// </summary>
    public void GetNewFace(string id)
    {
        getEffect.Play();
        Destroy(textMain);
        Destroy(imageItem);
        // The id is joined directly into the Resources path, so it must match an asset name under
        // PochaIcon/large.
        imageMainItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("PochaIcon/large/" + id);
        imageMainItem.GetComponent<Image>().SetNativeSize();
        // Triple scale applies after SetNativeSize, so the icon shows at three times the sprite's
        // size.
        imageMainItem.GetComponent<RectTransform>().localScale = Vector3.one * 3f;
        textSub.GetComponent<TextMeshProUGUI>().SetText("新ぽちゃだまGet");

        var seq = DOTween.Sequence();
        // There is no icon drop step here because imageItem was destroyed above.
        seq.
            Append(mainObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)).
            Join(textSub.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f).SetDelay(0.2f)).
        Append(gameObject.GetComponent<RectTransform>().DOLocalRotate(Vector3.back * 360, 0.5f, RotateMode.FastBeyond360).SetDelay(2)).
            Join(gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.5f)).
            OnComplete(MyDestroy);

        Texture2D tex = Resources.Load<Texture2D>("UI/text/rainbow");
        textSub.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
    }

    public void GetPochaCoin(int point)
    {
        getEffect.Play();
        Destroy(imageMainItem);
        imageItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/item_pcoin");
        imageItem.GetComponent<Image>().SetNativeSize();
        imageItem.GetComponent<RectTransform>().localScale = Vector3.one * 1.3f;
        textMain.GetComponent<TextMeshProUGUI>().SetText(point.ToString());
        textSub.GetComponent<TextMeshProUGUI>().SetText("ぽちゃコインGet");

        var seq = DOTween.Sequence();
        seq.
            Append(mainObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)).
            Join(textSub.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f).SetDelay(0.2f)).
            Join(imageItem.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f)).
            Append(gameObject.GetComponent<RectTransform>().DOLocalRotate(Vector3.back * 360, 0.5f, RotateMode.FastBeyond360).SetDelay(2)).
            Join(gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.5f)).
            OnComplete(MyDestroy);

        Texture2D tex = null;

        // Coin tiers run on a larger scale than drop tiers; for example 350 fails 1000 and 500 and
        // passes 200, so it gets the normal texture.
        if (point >= 1000)
        {
            //虹コイン
            tex = Resources.Load<Texture2D>("UI/text/rainbow");

        }
        else if (point >= 500)
        {
            //ハイコイン
            tex = Resources.Load<Texture2D>("UI/text/high");

        }
        else if (point >= 200)
        {
            //レアコイン
            tex = Resources.Load<Texture2D>("UI/text/normal");

        }
        else if (point > 0)
        {
            // Any positive amount under 200 gets the low texture.
            tex = Resources.Load<Texture2D>("UI/text/low");

        }
        else
        {
            //失敗
            tex = Resources.Load<Texture2D>("UI/text/miss");

        }
        textMain.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);

    }

    public void GetMC(int point)
    {
        getEffect.Play();
        Destroy(imageMainItem);
        imageItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/item_mc");
        imageItem.GetComponent<Image>().SetNativeSize();
        // This icon is scaled 1.8 instead of the 1.3 used by the other numeric icons.
        imageItem.GetComponent<RectTransform>().localScale = Vector3.one * 1.8f;
        textMain.GetComponent<TextMeshProUGUI>().SetText(point.ToString());
        textSub.GetComponent<TextMeshProUGUI>().SetText("マジカルキャンディGet");

        var seq = DOTween.Sequence();
        seq.
            Append(mainObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)).
            Join(textSub.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f).SetDelay(0.2f)).
            Join(imageItem.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f)).
            Append(gameObject.GetComponent<RectTransform>().DOLocalRotate(Vector3.back * 360, 0.5f, RotateMode.FastBeyond360).SetDelay(2)).
            Join(gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.5f)).
            OnComplete(MyDestroy);

        // As with the rare drop, both texts always get the rainbow face.
        Texture2D tex = Resources.Load<Texture2D>("UI/text/rainbow");

        textMain.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
        textSub.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
    }

    public void GetPresentBox(int point)
    {
        getEffect.Play();
        Destroy(imageMainItem);
        imageItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/item_box");
        imageItem.GetComponent<Image>().SetNativeSize();
        imageItem.GetComponent<RectTransform>().localScale = Vector3.one * 1.3f;
        textMain.GetComponent<TextMeshProUGUI>().SetText(point.ToString());
        textSub.GetComponent<TextMeshProUGUI>().SetText("プレゼントボックスGet");

        var seq = DOTween.Sequence();
        seq.
            Append(mainObj.GetComponent<RectTransform>().DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBounce)).
            Join(textSub.GetComponent<RectTransform>().DOLocalMoveX(0, 0.3f).SetDelay(0.2f)).
            Join(imageItem.GetComponent<RectTransform>().DOLocalMoveY(0, 0.3f)).
            Append(gameObject.GetComponent<RectTransform>().DOLocalRotate(Vector3.back * 360, 0.5f, RotateMode.FastBeyond360).SetDelay(2)).
            Join(gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.5f)).
            OnComplete(MyDestroy);

        // The box amount does not choose a tier; the rainbow face is always applied.
        Texture2D tex = Resources.Load<Texture2D>("UI/text/rainbow");

        textMain.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
        textSub.GetComponent<TextMeshProUGUI>().fontMaterial.SetTexture("_FaceTex", tex);
    }

    /// <summary>
    /// Passed to OnComplete by every Get sequence, so the popup removes its whole object when the
    /// spin and shrink finish.
    /// </summary>
    public void MyDestroy()
    {
        Destroy(this.gameObject);
    }

}
