/*
 * Makes each standing ball under this transform jump, one per frame.
 */
using UnityEngine;
using System.Collections;

public class PochaGroupController : MonoBehaviour {

    public void Jump() {
		StartCoroutine(JumpChildren());
    }

    private IEnumerator JumpChildren() {

        foreach (Transform child in transform) {
            // Each standing child gets 8 units/s of upward velocity regardless of mass, then waits
            // a frame. Other children are skipped without waiting.
            if (child.gameObject != null && child.gameObject.tag == "Pocha") {
                if(child.gameObject.GetComponent<Pocha>().NowState == Pocha.PlayerState.Standing) {
                child.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 8, ForceMode.VelocityChange);
                yield return null;
                }
            }
        }
    }
}
