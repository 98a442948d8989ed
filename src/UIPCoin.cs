/*
 * Counts the displayed coin total toward the saved value in small real-time steps, and turns the
 * text red when it is negative.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPCoin : MonoBehaviour {
    [SerializeField]
    private Text textPCoin;
    private int currentDisplayCoin;

    // Use this for initialization
    void Start() {
        StartCoroutine(ReLoadCoin());
    }

    private IEnumerator ReLoadCoin(){
        float displyNumberCountTime = 0;
        currentDisplayCoin = PlayerData.psavedata.Coin;
        textPCoin.text = currentDisplayCoin.ToString ("D8");

        while (true) {
            if (currentDisplayCoin != PlayerData.psavedata.Coin) {
                displyNumberCountTime += Time.unscaledDeltaTime;
                // The accumulated time is the lerp factor, so steps grow until it reaches 1 and
                // the display lands on the target. The int cast truncates each step.
                currentDisplayCoin = (int)Mathf.Lerp (currentDisplayCoin, PlayerData.psavedata.Coin, displyNumberCountTime);
                textPCoin.text = currentDisplayCoin.ToString ("D8");
                if (0 > currentDisplayCoin) {
                    textPCoin.color = Color.red;
                } else {
                    textPCoin.color = Color.white;
                }

            } else {
                // Resetting here makes the next change start slowly again.
                displyNumberCountTime = 0;
            }
            yield return new WaitForSecondsRealtime(0.01f);
        }
    }
}
