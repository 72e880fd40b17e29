/*
 * Coordinates fights between the player and enemies registered as possible opponents. Enemies join
 * and leave a list that turns the fight button on and off. StartFight(true) picks the listed enemy
 * nearest the player and sends the others to wait. It then notifies the enemy, player, UI and
 * OnFight subscribers and swaps from the main camera to the fight camera. StartFight(false)
 * reverses this for the current enemy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FightManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last instance to wake is the one kept.
    /// </summary>
    public static FightManager Instance;
    public bool IsFight { get { return _isFight; } }
    private bool _isFight;
    [SerializeField] private FightButton _fightButton;
    /// <summary>
    /// Found in Start through Camera.main, so a camera tagged MainCamera must exist by then.
    /// </summary>
    private GameObject _mainCam;
    [SerializeField] private GameObject _fightCam;
    private FightCamera _fightCamScript;
    private List<Enemy> _fightersList = new List<Enemy>(); 
    private Enemy _currentEnemy;
    public delegate void FightEventContainer(bool fight);
    public event FightEventContainer OnFight;
    private Transform _currentCam;
    public Transform CurrentCamTrns { get { return _currentCam; } }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        _mainCam = Camera.main.gameObject;
        _fightCamScript = _fightCam.GetComponent<FightCamera>();
        _currentCam = _mainCam.transform;
    }

    private void Update()
    {
        // Space starts a fight directly; with no registered fighter the call does nothing.
        if (Input.GetKeyDown(KeyCode.Space))
            StartFight(true);
    }

    /// <summary>
    /// Returns false for a duplicate, which QuestEntity uses to skip a quest update.
    /// </summary>
    public bool AddFighterToList(Enemy fighter)
    {
        if (_fightersList.Contains(fighter))
            return false;
        _fightersList.Add(fighter);
        _fightButton.Activate(true);
        return true;
    }

    public void RemoveFighterFromList(Enemy fighter)
    {
        if (!_fightersList.Contains(fighter))
            return;
        _fightersList.Remove(fighter);
        // The button turns off only when the last fighter leaves.
        if (!_fightersList.Any())
            _fightButton.Activate(false);
    }

    private Enemy GetClosestOpponent()
    {
        if (!_fightersList.Any())
            return null;
        var player = PlayerControl.Instance.transform;
        // Fighters 9999 or more units from the player are never chosen.
        var shortestDist = 9999f;
        Enemy enemy = null;
        foreach (var fighter in _fightersList)
        {
            var dist = Vector3.Distance(fighter.Tform.position, player.position);
            if (dist < shortestDist)
            {
                shortestDist = dist;
                enemy = fighter;
            }
        }
        return enemy;
    }

    public void StartFight(bool start)
    {
        Enemy enemy;
        if (start)
        {
            enemy = GetClosestOpponent();
            if (!enemy)
                return;
            _currentEnemy = enemy;
            // The others are copied out before WaitForEndFight is called, so any change it makes
            // to _fightersList does not disturb the loop over that list.
            var othersList = new List<Enemy>();
            foreach (var fighter in _fightersList)
            {
                if (fighter == _currentEnemy)
                    continue;
                othersList.Add(fighter);
            }
            foreach (var fighter in othersList)
            {
                fighter.WaitForEndFight();
            }
            _fightCamScript.Init(PlayerControl.Instance.transform, enemy.Tform);
        }
        else
        {
            // Ending uses the enemy stored by the last successful start.
            enemy = _currentEnemy;
            if (_fightersList.Any())
                _fightButton.Activate(true);
        }

        _isFight = start;
        enemy.OnFight(start);
        PlayerControl.Instance.OnFight(start, enemy.Tform);
        UIManager.Instance.OnFight(start, enemy.EnemyIndex);
        if (OnFight != null)
            OnFight(start);

        // Exactly one of the two cameras is active, and CurrentCamTrns follows it.
        _mainCam.SetActive(!start);
        _fightCam.SetActive(start);
        _currentCam = start ? _fightCam.transform : _mainCam.transform;
    }

    /// <summary>
    /// When quest entities are registered but none is chasing, the first one in registration order
    /// is told to chase.
    /// </summary>
    public void OnQuestFightUpdated()
    {
        var questEntities = new List<QuestEntity>();
        foreach (var fighter in _fightersList)
        {
            if (fighter is QuestEntity)
                questEntities.Add(fighter as QuestEntity);
        }

        if (!questEntities.Any())
            return;

        if (!questEntities.Any(e => e.IsChasing))
            questEntities[0].Chase();
    }

    public void DisableFightButton()
    {
        _fightButton.Activate(false);
    }
}
