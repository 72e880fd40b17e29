/// <summary>
/// Implemented by whatever can take an amount of damage, given as a float.
/// </summary>
public interface IDamagable
{
    void TakeDamage(float damage);
}
