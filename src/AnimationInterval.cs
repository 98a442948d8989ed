using UnityEngine;

/// <summary>
/// アニメーションをランダムな間隔で再生するスクリプト。
/// </summary>
public class AnimationInterval : StateMachineBehaviour
{
    /// <summary>
    /// アニメーション再生の間隔の最短時間。
    /// </summary>
    [SerializeField]
    private float minTime;

    /// <summary>
    /// アニメーション再生の間隔の最長時間。
    /// </summary>
    [SerializeField]
    private float maxTime;

    /// <summary>
    /// アニメーションが再生できるかを確認する経過時間。
    /// </summary>
    private float endTime;

    /// <summary>
    /// アニメーションを確認する時間の計測用に使用する変数。
    /// </summary>
    private float currentTime;

    /// <summary>
    /// 状態の開始時に更新するステートマシンの関数。
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // 確認する経過時間をランダムに設定して
        // 経過時間の計測用変数を0で初期化します。
        endTime = Random.Range(minTime, maxTime);
        // The interval is drawn once on entering the state and is not drawn again after each
        // trigger.
        currentTime = 0f;
    }

    /// <summary>
    /// 状態の更新を行うステートマシンの関数。
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // 経過時間の更新
        currentTime += Time.deltaTime;

        // 確認する経過時間になったら...
        if (currentTime > endTime)
        {
            // トリガー[IsIdle]を発生させてアニメーションを再生。
            animator.SetTrigger("IsIdle");

            // 確認する経過時間になったので、
            // 経過時間の計測用変数をリセットして
            // アニメーション再生の間隔をリセットします。
            currentTime = 0f;
        }
    }

    /// <summary>
    /// 状態の退出直前に使用するステートマシンの関数。
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    /// <summary>
    /// RootMotionの更新を行うステートマシンの関数。
    /// </summary>
    public override void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    /// <summary>
    /// IKの計算を行うステートマシンの関数。
    /// </summary>
    public override void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
