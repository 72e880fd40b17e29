/*
 * Places a fight camera between two fighters set by Init, which must run before LateUpdate uses
 * them. Each late frame its local z becomes half their distance and its local x that value plus 2.
 * It is then pitched to 12 degrees with no roll.
 */
using UnityEngine;

public class FightCamera : MonoBehaviour
{
    private const float OffsetX = 2f;

    private Transform _trns;
    private Transform _playerTrns;
    private Transform _enemyTrns;

    public void Init(Transform player, Transform enemy)
    {
        _trns = transform;
        _playerTrns = player;
        _enemyTrns = enemy;
    }

    private void Positioning()
    {
        var camPos = _trns.localPosition;
        var dist = Vector3.Distance(_playerTrns.position, _enemyTrns.position);
        // For example, fighters 3 units apart give z = 1.5 and x = 3.5.
        camPos.z = dist/2;
        camPos.x = camPos.z + OffsetX;
        _trns.localPosition = camPos;
    }

    private void LateUpdate()
    {
        Positioning();

        var camEulerAngles = _trns.eulerAngles;
        camEulerAngles.x = 12f;
        camEulerAngles.z = 0f;
        _trns.eulerAngles = camEulerAngles;
    }
}
