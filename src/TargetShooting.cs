/*
 * Runs the target-shooting bonus. PlayingBonus spawns an enemy under PochaGroups and waits for its
 * result. A hit shows a present and drops a fixed number of balls before setting IsPlaying; a miss
 * sets IsPlaying at once. StartBonus completes immediately, and FinishBonus sets IsFinish after
 * one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TargetShooting : MonoBehaviour, IBonus
{
    public bool IsStart
    {
        get;
        set;
    }
    public bool IsPlaying
    {
        get;
        set;
    }
    public bool IsFinish
    {
        get;
        set;
    }
    public int ExParam
    {
        get;
        set;
    }
    public PBonusType BonusType
    {
        get;
        set;
    }
    public GameObject BIconObj
    {
        get;
        set;
    }

    private GameManager gameManager;
    private GameObject pochaGroup;
    // Start is called before the first frame update
    void Start()
    {
        // Both objects are found by name and must exist when Start runs, because PlayingBonus and
        // DropPresent use them.
        pochaGroup = GameObject.Find("PochaGroups");
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartBonus()
    {
        IsStart = true;
    }

    public void PlayingBonus()
    {
        GameObject enemyObj = Instantiate(Resources.Load("Bonus/PochaEnemy")) as GameObject;
        enemyObj.transform.SetParent(pochaGroup.transform, false);
        enemyObj.GetComponent<TargetShootingEnemy>().BonusResultEvent.AddListener(ResultBonus);
    }

    public void FinishBonus()
    {
        StartCoroutine(AfterFinishBonus());
    }

    /// <summary>
    /// A miss ends the playing phase directly; a hit ends it only after DropPresent finishes.
    /// </summary>
    public void ResultBonus(bool isResult)
    {
        if (isResult)
        {
            StartCoroutine(DropPresent(GlobalDB.BONUS_TARGETSHOOT_PRESENTNUMBER));
        }
        else
        {
            IsPlaying = true;
        }
    }

    private IEnumerator DropPresent(int number)
    {
        // The present appears first. Balls start after a 3-second pause and fall 0.6 s apart, each
        // chosen by GameManager.SelectTargetShootingPresent.
        ShowItem(number);
        yield return new WaitForSeconds(3f);
        var targetPocha = Random.Range(0, GlobalDB.NUMBER_SPSLOT);
        for (int i = 0; i < number; i++)
        {
            var vec = new Vector3(Random.Range(-3f, 3f), 13f, 12f);

            var targetType = Random.Range(0f, 100f);
            GameObject pocha;
            pocha = gameManager.CreateSelectPocha(gameManager.SelectTargetShootingPresent());
            pocha.GetComponent<Pocha>().SetAutoFlying();
            pocha.transform.position = vec;
            yield return new WaitForSeconds(0.6f);
        }
        IsPlaying = true;
    }

    /// <summary>
    /// 演出後の処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator AfterFinishBonus()
    {
        yield return new WaitForSeconds(1f);
        IsFinish = true;
    }

    private void ShowItem(int point)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot(AudioKey.SE_PresentHit);
        GameObject presentItem = Instantiate(Resources.Load("Bonus/PresentItem")) as GameObject;
        presentItem.transform.SetParent(gameObject.transform.parent.transform, false);
        // The ball count from ResultBonus is passed on as the present's point value.
        presentItem.GetComponent<PresentItemController>().GetPresentBox(point);
    }
}
