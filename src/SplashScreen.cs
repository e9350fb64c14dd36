/*
 * Animates the title screen: each frame the title jitters up to half a unit vertically and
 * flickers in alpha, while the press-start prompt toggles every 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour {

    public GameObject pressStart;
    public GameObject title;
    private Image titleImage;
    private Vector3 titlePos;

    private void Awake() {
        titlePos = title.transform.localPosition;
        titleImage = title.GetComponent<Image>();
        InvokeRepeating("FlashStart", 0f, 0.3f);
    }

    private void Update() {
        title.transform.localPosition = titlePos + new Vector3(0, Random.Range(-0.5f, 0.5f), 0);
        // Values above 1 clamp to full opacity, so the title is fully opaque in about 62 percent
        // of frames.
        titleImage.color = new Color(1, 1, 1, Mathf.Clamp01(Random.Range(0.7f, 1.5f)));
    }

    private void FlashStart() {
        pressStart.SetActive(!pressStart.activeSelf);
    }

}
