/*
 * Passes trigger entries by objects tagged "Pocha" to listeners through a UnityEvent that carries
 * the entering object.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// ポチャポチャの判定が変わった際に発生するイベント
/// </summary>
public class MyCollisionEnterEvent : UnityEvent<GameObject>
{}

/// <summary>
/// 衝突判定の処理
/// </summary>
public class CollisionEnterCallback : MonoBehaviour
{
    /// <summary>
    /// ぽちゃポチャの判定が変わった際に呼び出されるイベント
    /// </summary>
    public MyCollisionEnterEvent collisionEnterEvent = new MyCollisionEnterEvent();

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Pocha")
        {
            // The tag is cleared before the event is invoked, so later trigger entries by the same
            // object fail this check and do not fire again.
            collision.gameObject.tag = "Untagged";
            // ぽちゃポチャ判定を外へ
            collisionEnterEvent.Invoke(collision.gameObject);
        }
    }
}
