/*
 * Jitters the object randomly within range of its starting position each frame, taking 0.1 off
 * range per frame down to 0, so setting range starts a decaying shake.
 */
using UnityEngine;

public class Shake : MonoBehaviour {

    private Vector3 startPos;

    public float range;

    void Start() {
        startPos = transform.position;
    }

    void Update() {
        // The shake centres on the camera's starting position.
        transform.position = startPos + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0f);
        range -= 0.1f;
        range = Mathf.Clamp(range, 0f, float.PositiveInfinity);
    }
}
