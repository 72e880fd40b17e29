/*
 * Applies the configured damage to this object's IDamagable when a trigger with the configured tag
 * enters. It then ignores further hits until a cooldown of PlayerStats.DamageDelay seconds runs
 * out in Update. Touching a collider tagged Water deals 1000 damage with no cooldown.
 */
using UnityEngine;

public class DamageController : MonoBehaviour
{
    [SerializeField] private float _hitDamage;
    [SerializeField] private string _hitTag;

    private IDamagable _entity;
    private float _damageTimer;
    private bool _isDamaged;

    private void Awake()
    {
        _entity = GetComponent<IDamagable>();
        _damageTimer = PlayerStats.DamageDelay;
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (_isDamaged)
            return;

        if (!coll.CompareTag(_hitTag))
            return;

        _entity.TakeDamage(_hitDamage);
        // Starts the cooldown; Update clears it once DamageDelay (0.3 s) has passed.
        _isDamaged = true;
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (!coll.collider.CompareTag("Water"))
            return;
        _entity.TakeDamage(1000f);
    }

    private void Update()
    {
        if (!_isDamaged)
            return;

        _damageTimer -= Time.deltaTime;
        if (_damageTimer <= 0f)
        {
            // The timer is refilled here so the next cooldown again lasts the full delay.
            _damageTimer = PlayerStats.DamageDelay;
            _isDamaged = false;
        }
    }
}
