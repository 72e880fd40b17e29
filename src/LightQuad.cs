/*
 * Each frame the quad turns to face the fight camera, while keeping its own roll and advancing it
 * by _rotationSpeed degrees per second.
 */
using UnityEngine;

public class LightQuad : MonoBehaviour
{
    [SerializeField] private float _rotationSpeed;
    
    private Transform _trns;

    void Awake()
    {
        _trns = transform;
    }

    // Update is called once per frame
    void Update()
    {
        var z = _trns.eulerAngles.z;
        _trns.LookAt(FightManager.Instance.CurrentCamTrns);
        var angles = _trns.eulerAngles;
        angles.z = z + _rotationSpeed*Time.deltaTime;
        angles.y += 180;
        _trns.eulerAngles = angles;
    }
}
