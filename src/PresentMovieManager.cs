/*
 * Schedules the present-movie chances. A per-frame coroutine counts time while no chance is
 * active; after GlobalDB.ADMOVIE_APPEARANCE_INTERVAL seconds it queues one bonus in the player's
 * stock and marks itself busy. SetNextItem, called by PresentMovie when its chance ends, clears
 * the busy flag so the timer restarts from zero.
 */
using System.Collections;
using UnityEngine;

public class PresentMovieManager : MonoBehaviour
{
    private bool isProcessing;
    private float currentTime;
    /// <summary>
    /// A counter value of 0 queues a movie chance; any other value queues a coin-only chance.
    /// </summary>
    private int apparanceCounter;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(ApparenceIntervalCount());
    }

    /// <summary>
    /// 動画宝箱出現するまでの時間計測
    /// </summary>
    /// <returns></returns>
    private IEnumerator ApparenceIntervalCount()
    {
        while (true)
        {
            if (!isProcessing)
            {
                currentTime += Time.deltaTime;
                if (currentTime >= GlobalDB.ADMOVIE_APPEARANCE_INTERVAL)
                {
                    if (apparanceCounter == 0)
                    {
                        PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentMovie);
                    }
                    else
                    {
                        PlayerData.psavedata.PBonusStock.Add(PBonusType.PresentNoMovie);
                    }
                    isProcessing = true;
                }
            }
            else
            {
                // Holding the timer at zero while busy makes each interval count from the end of
                // the previous chance.
                currentTime = 0f;
            }
            yield return 0;
        }
    }

    public void SetNextItem(bool _isSuccess)
    {
        isProcessing = false;
        // Only a successful chance advances the counter, which wraps at ADMOVIE_ITEMRATE. With a
        // rate of 3 the queue runs movie, coin, coin, movie. A failed movie chance leaves the
        // counter at 0, so the next chance offers the movie again.
        if (_isSuccess)
        {
            apparanceCounter++;
            if (apparanceCounter >= GlobalDB.ADMOVIE_ITEMRATE)
            {
                apparanceCounter = 0;
            }
        }
    }
}
