/*
 * Forwards attack, block and move requests to this object's FightController, which is looked up in
 * Start, so these calls need Start to have run.
 */
using UnityEngine;

public class FightPlayerBehaviour : MonoBehaviour
{
    private FightController _fightController;

    private void Start()
    {
        _fightController = GetComponent<FightController>();
    }

    public void Attack()
    {
        _fightController.Hit();
    }

    public void Block(bool block)
    {
        _fightController.Block(block);
    }

    public void Move(int direction)
    {
        _fightController.Move(true, direction);
    }

    /// <summary>
    /// Stopping returns the controller to Normal.
    /// </summary>
    public void StopMoving()
    {
        _fightController.Move(false);
    }
}
