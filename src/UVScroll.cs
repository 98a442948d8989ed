/*
 * Scrolls the detail texture of the Image material by real elapsed time, and resets the offset to
 * zero on start and on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UVScroll : MonoBehaviour {
    [SerializeField]
    private float scrollSpeedX = 0.1f;
    [SerializeField]
    private float scrollSpeedY = 0.1f;

	// Use this for initialization
	void Start () {
        this.GetComponent<Image>().material.SetTextureOffset("_DetailTex", Vector2.zero);
	}
	
	// Update is called once per frame
	void Update () {
        // Repeat wraps the value to [0,1), so at 12.5 s with speed 0.1 the offset is 0.25.
        float x = Mathf.Repeat(Time.realtimeSinceStartup * scrollSpeedX, 1.0f);
        float y = Mathf.Repeat(Time.realtimeSinceStartup * scrollSpeedY, 1.0f);

        var offsetvec = new Vector2(x, y);

        this.GetComponent<Image>().material.SetTextureOffset("_DetailTex", offsetvec);
    }

    private void OnDestroy() {
        this.GetComponent<Image>().material.SetTextureOffset("_DetailTex", Vector2.zero);
    }
}
