/*
 * Runs a per-object state machine for a physics ball. Setter methods put it in Init and raise a
 * flag, collisions raise the standing flag, and Update turns those flags into Flying, Standing and
 * Dropping. Each transition plays DOTween or Animator animations, sounds and effects. The first
 * landing from flight starts a skill coroutine chosen by the data record. Dropping removes the
 * physics components and destroys the object after the drop-in animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class Pocha : MonoBehaviour {
	/// <summary>
	/// Data record read for the bonus type, skill, ID and which Animator triggers to use.
	/// </summary>
	[SerializeField] PochadbData pochadata;
    private GameObject bottomPointObj;
    private GameObject centerPointObj;
    private GameObject modelObj;
    private Animator modelAnimator;
    /// <summary>
    /// NONE is the state before any setter runs, and Update has no case for it, so the object does
    /// nothing until a setter is called.
    /// </summary>
    public enum PlayerState { NONE = -1, Init, Flying, Standing, Dropping }
    public PlayerState NowState = PlayerState.NONE;

    /// <summary>
    /// Makes sure RotationUnLock clears the Rigidbody constraints only once.
    /// </summary>
    bool isRotationUnLock = false;//回転しは解除しているか？
    /// <summary>
    /// Setters, collisions and DropInAction raise these flags and Update reads them. Nothing in
    /// this class sets them back to false.
    /// </summary>
    bool isFlying = false;
    bool isStanding = false;
    bool isDropping = false;

    //通常
    //待機
    public void AnimeA_Idel(GameObject obj) {
		// Loops forever (-1), easing Y scale to 0.8 and back, one second each way.
		obj.transform.DOScaleY(0.8f, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    public void AnimeA_Shoot(GameObject obj) {
        // Starts thin at 0.2 on X and Z, so the 1-second tween to full scale widens the ball after
        // launch.
        obj.transform.localScale = new Vector3(0.2f,1f,0.2f);
        obj.transform.DOScale(Vector3.one, 1).SetEase(Ease.InOutSine);
	}

    public void AnimeA_DropIn(GameObject obj) {
        Sequence sequence = DOTween.Sequence();

        sequence
        .Append(
            obj.transform.DOLocalRotate(new Vector3(0f,1500f,0f), 1f, RotateMode.FastBeyond360).SetRelative(true)
        )//Tween生成 ドリル開始
        .Join(
            obj.transform.DOScale(Vector3.zero, 1).SetEase(Ease.Linear)
        );//ドリル 終了

        // Any bonus type other than None picks the rare sound and effect. The effect goes under
        // this object's parent at this object's local position, so it stays behind after the ball
        // is destroyed.
        if(Pochadata.PBONUSTYPE != PBonusType.None) {
            SoundManager.Instance.PlayOneShot(AudioKey.SE_DropInRare);
            GameObject effect = Instantiate(Resources.Load("Effects/DropInRareEffect")) as GameObject;
            effect.transform.SetParent(gameObject.transform.parent.transform ,false);
            effect.transform.localPosition = gameObject.transform.localPosition;
        }
        else {
            SoundManager.Instance.PlayOneShot(AudioKey.SE_DropInCago);
            GameObject effect = Instantiate(Resources.Load("Effects/DropInEffect")) as GameObject;
            effect.transform.SetParent(gameObject.transform.parent.transform , false);
            effect.transform.localPosition = gameObject.transform.localPosition;
        }
    }

    //SP
    public void AnimeSP_Show() {
        // Finds the model itself because it can run before Start has cached it, as it does from
        // SetBom.
        modelObj = gameObject.transform.Find("BottomPoint/CenterPoint/Model").gameObject;
        modelObj.transform.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();

        // All axes start from zero together. Y reaches full scale in 0.3 s and X and Z in 0.7 s,
        // so the model stretches up first and then widens.
        sequence
        .Append(
            modelObj.transform.DOScaleY(1f,0.3f)
        )
        .Join(
            modelObj.transform.DOScaleX(1f,0.7f)
        )
        .Join(
            modelObj.transform.DOScaleZ(1f,0.7f)
        );
    }

    /// <summary>
    /// Called only on the Flying to Standing transition in Update. Objects that go straight from
    /// Init to Standing therefore never start a skill here, and skill values other than these three
    /// do nothing.
    /// </summary>
    private void StartSkill() {
        switch (Pochadata.PSKILL) {
            case PSkill.Duplication:
                StartCoroutine(Skill_Duplication());
                break;
            case PSkill.Bom:
                StartCoroutine(Skill_Bom());
                break;
            case PSkill.Jump:
                StartCoroutine(Skill_Jump());
                break;

            default:
                break;
        }
    }

    private IEnumerator Skill_Jump() {
        // The state is checked only before each wait, so one jump can fire after the state has
        // changed. The Rigidbody check covers the drop step, which removes the Rigidbody.
        while (NowState == PlayerState.Standing) {
            yield return new WaitForSeconds(Random.Range(4f,6f));
            // Impulse of 10 up and 1.5 along -Z, so the actual speed depends on the body's mass.
            Vector3 power = new Vector3(0f, 10f,-1.5f);
            if (gameObject.GetComponent<Rigidbody>() != null) {
                gameObject.GetComponent<Rigidbody>().AddForce(power, ForceMode.Impulse);
            }
        }
    }

    private IEnumerator Skill_Rolling() {


        yield return null;
    }

    private IEnumerator Skill_Duplication() {
        yield return new WaitForSeconds(Random.Range(5f,15f));

        // VelocityChange ignores mass, so the body gets 11 units/s upward whatever it weighs.
        Vector3 power = new Vector3(0f,11f,0f);
        gameObject.GetComponent<Rigidbody>().AddForce(power, ForceMode.VelocityChange);

        yield return new WaitForSeconds(1f);

        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        // Makes two copies with the same ID, stacked 2.5 apart. From a local y of 1, they appear
        // at 3.5 and 6. SetSPStnding sends them from Init straight to Standing, so they skip
        // StartSkill and do not duplicate again.
        GameObject rightObj = gm.CreateSelectPocha(Pochadata.ID);
        GameObject leftObj = gm.CreateSelectPocha(Pochadata.ID);
        rightObj.transform.localPosition = gameObject.transform.localPosition + Vector3.up * 2.5f;
        leftObj.transform.localPosition = rightObj.transform.localPosition + Vector3.up * 2.5f;
        rightObj.GetComponent<Pocha>().SetSPStnding();
        leftObj.GetComponent<Pocha>().SetSPStnding();

        GameObject effect = Instantiate(Resources.Load("Effects/SkillDuplicationSmoke")) as GameObject;
        effect.transform.SetParent(gameObject.transform.parent.transform,false);
        // The smoke appears at the lower copy.
        effect.transform.localPosition = rightObj.transform.localPosition;

        yield return null;
    }

    private IEnumerator Skill_Bom(bool isFast = false) {
        GameObject readyEffect = Instantiate(Resources.Load("Effects/SkillBomReady")) as GameObject;
        // Parented to modelObj, so Start or AnimeSP_Show must have set modelObj first. isFast
        // shortens the wait from 15–30 s to 3–10 s.
        readyEffect.transform.SetParent(modelObj.transform,false);        
        if (!isFast)
            yield return new WaitForSeconds(Random.Range(15f,30f));
        else
            yield return new WaitForSeconds(Random.Range(3f,10f));

        readyEffect.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(3f);

        //ぽちゃだま
        Transform[] allChildren = gameObject.transform.parent.transform.GetComponentsInChildren<Transform>(false);
        // Distance is measured in world space and must be under 5 units.
        GameObject[] nearbyPochas = allChildren.Where( p => p.tag == "Pocha" && (Vector3.Distance(p.position, gameObject.transform.position)) < 5 ).Select ( p => p.gameObject ).ToArray ();

        foreach (GameObject obj in nearbyPochas) {
            if(obj != gameObject && obj.GetComponent<Rigidbody>() != null) {
            Vector3 objPos = obj.transform.localPosition;
            // A neighbour whose local x is less than this ball's gets (-10, 10, 0). Any other
            // neighbour, including one at equal x, gets (10, 10, 0). VelocityChange ignores mass.
            if(objPos.x < gameObject.transform.localPosition.x) {
            obj.GetComponent<Rigidbody>().AddForce(new Vector3(-1f,1f,0f) * 10 , ForceMode.VelocityChange);
            }
            else {
                 obj.GetComponent<Rigidbody>().AddForce(new Vector3(1f,1f,0f) * 10 , ForceMode.VelocityChange);
            }
            }
        }

        GameObject effectBom = Instantiate(Resources.Load("Effects/SkillBom")) as GameObject;
        effectBom.transform.SetParent(gameObject.transform ,false);

        readyEffect.GetComponent<ParticleSystem>().Stop();
    }

    //Public Methods

    public PochadbData Pochadata {
        get{ return pochadata; }
        set{ pochadata = value;}
    }

    void Start() {
        bottomPointObj = gameObject.transform.Find("BottomPoint").gameObject;
        centerPointObj = gameObject.transform.Find("BottomPoint/CenterPoint").gameObject;
        modelObj = gameObject.transform.Find("BottomPoint/CenterPoint/Model").gameObject;
        // The Animator is kept only if it has a controller. While modelAnimator is null, the shoot
        // and drop steps fall back to DOTween.
        if(modelObj.GetComponent<Animator>() != null && modelObj.GetComponent<Animator>().runtimeAnimatorController != null) {
             modelAnimator = modelObj.GetComponent<Animator>();
        }
        //TrailRenderer禁止
        // SetAutoFlying may have removed the trail before Start.
        if(gameObject.GetComponent<TrailRenderer>() != null) {
            gameObject.GetComponent<TrailRenderer>().enabled = false;
        }
    }

    //Library用バウンド呼び出し
    public void LibraryMode() {
        bottomPointObj = gameObject.transform.Find("BottomPoint").gameObject;
        // SetUpdate(true) keeps the bounce running while Time.timeScale is 0.
        bottomPointObj.transform.DOScaleY(0.9f, 1)
        .SetEase(Ease.InOutSine)
        .SetLoops(-1, LoopType.Yoyo)
        .SetUpdate(true);
    }

    //setter
    public void SetFlying(){
        NowState = PlayerState.Init;
        IsFlying = true;
    }

    public void SetAutoFlying(){
        // With the trail gone, the Init branch of Update skips the shoot sound and shoot
        // animation, which only run when a trail exists.
        Destroy(gameObject.GetComponent<TrailRenderer>());
        NowState = PlayerState.Init;
        IsFlying = true;
    }

    public void SetStanding(){
        NowState = PlayerState.Init;
        IsStanding = true;
    }

    public void SetSPStnding(){
        NowState = PlayerState.Init;
        IsStanding = true;
    }

    public void SetBom() {
        // Goes straight from Init to Standing, so StartSkill is never reached. The bomb is started
        // here in fast mode after AnimeSP_Show sets modelObj.
        NowState = PlayerState.Init;
        IsStanding = true;
        AnimeSP_Show();
        StartCoroutine(Skill_Bom(true));
    }

    void OnCollisionEnter(Collision collision) {
        // Only a flying object reacts. Hitting the Stage lands it; hitting another ball lands it
        // only if that ball is already standing, so two airborne balls that touch keep flying.
        if(gameObject.GetComponent<Pocha>().NowState == Pocha.PlayerState.Flying) {//飛んでいる状態で
            if(collision.transform.tag == "Stage") {//地面に当たったら
                CheckVibration();
                IsStanding = true;
            }
            else if(collision.transform.tag == "Pocha") {//ぽちゃだまに当たったら
                if(collision.transform.gameObject.GetComponent<Pocha>().NowState == Pocha.PlayerState.Standing) {//着地してたら
                    CheckVibration();
                    IsStanding = true;
                }
            }
        }
    }

    public void CheckVibration() {
        // A mass of 29 or more shakes the camera: 30 shakes, 28.9 does not.
        if(gameObject.GetComponent<Rigidbody>().mass >= 29f) {
            Camera.main.gameObject.GetComponent<CameraVibration>().PlayVibration();
        }
    }

    public void RotationUnLock() {//UnLock
        // Works only while Standing. It clears every constraint, position ones included.
        if(!isRotationUnLock && gameObject.GetComponent<Pocha>().NowState == Pocha.PlayerState.Standing) {
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            isRotationUnLock = true;
        }
    }

    public void DropInAction() {
        // Ignored unless Standing, so a ball cannot drop in while flying.
        if(gameObject.GetComponent<Pocha>().NowState == Pocha.PlayerState.Standing) {
            IsDropping = true;
        }
    }

    public bool IsFlying {
        get { return isFlying; }
        set { isFlying = value; }
    }

    public bool IsStanding {
        get { return isStanding; }
        set { isStanding = value; }
    }

    public bool IsDropping {
        get { return isDropping; }
        set { isDropping = value; }
    }

    void Update () {
        switch (NowState) {
            case PlayerState.Init :
                // Both checks run in the same frame. If both flags are set, the object passes
                // through Flying and ends up Standing in one frame, with no landing sound and no
                // skill.
                if (IsFlying == true) {
                    if(gameObject.GetComponent<TrailRenderer>() != null) {
                        gameObject.GetComponent<TrailRenderer>().enabled = true;
                        SoundManager.Instance.PlayOneShot(AudioKey.SE_Shoot);
                        if(Pochadata.Animationsub_shoot && modelAnimator != null) {
                            modelAnimator.SetTrigger("IsShoot");
                        }
                        else {
                            AnimeA_Shoot(bottomPointObj);
                        }
                    }
                    NowState = PlayerState.Flying;
                }

                if (IsStanding == true) {
                    if(gameObject.GetComponent<TrailRenderer>() != null) {
                         Destroy(gameObject.GetComponent<TrailRenderer>());
                    }
                    if(Pochadata.Animationsub_idle && modelAnimator != null) {
                        modelAnimator.SetTrigger("IsIdle");
                    }
                    AnimeA_Idel(bottomPointObj);
                    NowState = PlayerState.Standing;
                }

                break;

            case PlayerState.Flying :
                if (IsStanding == true) {
                    if(gameObject.GetComponent<TrailRenderer>() != null) {
                        Destroy(gameObject.GetComponent<TrailRenderer>());
                    }

                    // The landing sound and StartSkill happen only on this Flying to Standing
                    // path.
                    SoundManager.Instance.PlayOneShot(AudioKey.SE_Standing);
                    if(Pochadata.Animationsub_idle && modelAnimator != null) {
                        modelAnimator.SetTrigger("IsIdle");
                    }
                    AnimeA_Idel(bottomPointObj);
                    NowState = PlayerState.Standing;

                    StartSkill();
                }

                break;

            case PlayerState.Standing :
                if(IsDropping == true) {
                    NowState = PlayerState.Dropping;
                    // Removing the Rigidbody and SphereCollider stops physics and collisions
                    // during the drop, and turns off the Rigidbody-guarded skill forces.
                    if(gameObject.GetComponent<Rigidbody>() != null)
                        Destroy(gameObject.GetComponent<Rigidbody>());
                    if(gameObject.GetComponent<SphereCollider>() != null)
                        Destroy(gameObject.GetComponent<SphereCollider>());

                    if(Pochadata.Animationsub_drop && modelAnimator != null) {
                        modelAnimator.SetTrigger("IsDrop");
                    }
                    else {
                        AnimeA_DropIn(bottomPointObj);
                    }
                    // 1.1 s leaves 0.1 s after the 1-second DropIn tween before the object is
                    // removed.
                    Destroy(gameObject, 1.1f);
                }
                break;

            case PlayerState.Dropping :

                break;

        }

        switch (NowState) {
        case PlayerState.Init :
            break;

        case PlayerState.Flying :
            break;

        case PlayerState.Standing :
            break;

        case PlayerState.Dropping :
            break;
        }
    }

}
