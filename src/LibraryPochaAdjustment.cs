/*
 * Applies per-model scale, height and rotation overrides to a placed model.
 */
using UnityEngine;

public class LibraryPochaAdjustment : MonoBehaviour
{
    [SerializeField] private float targetScale = 0;
    [SerializeField] private float targetHeight = 0;
    [SerializeField] private Vector3 targetRotation = Vector3.zero;

    public void AdjustPostion()
    {
        // Zero or negative scale and zero height mean no override; rotation is always applied, so
        // a zero default resets it to identity.
        if(targetScale > 0)
        {
            gameObject.transform.localScale = Vector3.one * targetScale;
        }
        if(targetHeight != 0)
        {
            var position = 	gameObject.transform.localPosition;
            position.y = targetHeight;
            gameObject.transform.localPosition = position;
        }
        gameObject.transform.localRotation = Quaternion.Euler(targetRotation);
    }
}
