/*
 * Spins the object continuously by rotVector, read as degrees per second on each axis.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public Vector3 rotVector;

    private Transform _trns;

    private void Awake() {
        _trns = transform;
    }

    private void Update() {
        // Example: (0, 90, 0) turns a quarter turn around Y each second.
        _trns.Rotate(rotVector * Time.deltaTime);
    }
}
