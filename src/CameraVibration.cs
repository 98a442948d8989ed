/*
 * Shakes this object's transform for half a second. PlayVibration ignores calls while a shake is
 * running, and Complete, run by the tween's OnComplete, clears the flag so the next call can shake
 * again.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// カメラを振動させます
/// </summary>
public class CameraVibration : MonoBehaviour
{
    /// <summary>再生中のフラグ</summary>
    private bool isPlaing = false;

    /// <summary>
    /// 振動を開始させます。
    /// </summary>
    public void PlayVibration()
    {
        if (!isPlaing)
        {
            isPlaing = true;
            this.gameObject.transform.DOShakePosition(0.5f, 0.3f, 10, 90, false, true).OnComplete(Complete);
        }
    }

    /// <summary>
    /// 振動終了時に呼び出されます
    /// </summary>
    public void Complete()
    {
        isPlaing = false;
    }
}
