/*
 * Rotates the object about Z only, adding 0.3 degrees each physics step.
 */
using UnityEngine;

public class LightRot : MonoBehaviour {
    public float lightRot;

    void Update() {
        transform.eulerAngles = new Vector3(0, 0, lightRot);
    }

    void FixedUpdate() {
        lightRot += 0.3f;
    }
}
