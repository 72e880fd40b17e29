/*
 * Holds fixed fight and raycast tuning values and the player's saved progress. Each saved property
 * reads PlayerPrefs with a default and writes through with an immediate Save. Setting Exp at or
 * above the threshold levels the player up, keeps the surplus and raises the next threshold.
 */
using UnityEngine;

public static class PlayerStats
{
    #region FIGHT

    /// <summary>
    /// Attacks happen between MinimumFightDistance and this value, 1.0 to 1.3 units.
    /// </summary>
    public const float MaximumFightDistance = 1.3f;
    public const float MinimumFightDistance = 1f;
    /// <summary>
    /// Seconds that DamageController ignores further hits after one lands.
    /// </summary>
    public const float DamageDelay = 0.3f;

    #endregion

    #region RAYCAST

    public const float HookRange = 100f;

    #endregion

    #region HIDDEN OBJECTS

    public static int HiddenObjectsCollected
    {
        get { return PlayerPrefs.GetInt("HiddenObjectsCollected", 0); }
        set
        {
            PlayerPrefs.SetInt("HiddenObjectsCollected", value);
            PlayerPrefs.Save();
        }
    }

    public static bool IsHidObjCollected(int index)
    {
        // Each hidden object has its own key, for example index 3 is stored under HiddenObject3,
        // with 1 meaning collected.
        return PlayerPrefs.GetInt("HiddenObject" + index, 0) == 1;
    }

    public static void OnHidObjCollected(int index)
    {
        PlayerPrefs.SetInt("HiddenObject" + index, 1);
        PlayerPrefs.Save();
    }

    public const int TotalHidObjCount = 20;

    #endregion

    #region TARGETS

    public static int EnemiesKilled
    {
        get { return PlayerPrefs.GetInt("EnemiesKilled", 0); }
        set
        {
            PlayerPrefs.SetInt("EnemiesKilled", value);
            PlayerPrefs.Save();
        }
    }

    public static int CivilianKilled
    {
        get { return PlayerPrefs.GetInt("CivilianKilled", 0); }
        set
        {
            PlayerPrefs.SetInt("CivilianKilled", value);
            PlayerPrefs.Save();
        }
    }

    public static int Status
    {
        // Defaults to 50 and is clamped on write to 0..HealthBase (100); for example 130 is stored
        // as 100.
        get { return PlayerPrefs.GetInt("Status", 50); }
        set
        {
            if (value < 0)
                value = 0;
            else if (value > HealthBase)
                value = HealthBase;
            PlayerPrefs.SetInt("Status", value);
            PlayerPrefs.Save();
        }
    }

    #endregion

    #region PLAYER

    public static int Health
    {
        get { return PlayerPrefs.GetInt("Health", HealthBase); }
        set
        {
            PlayerPrefs.SetInt("Health", value);
            PlayerPrefs.Save();
        }
    }

    public static int CurrentHealth
    {
        get { return PlayerPrefs.GetInt("CurrentHealth", HealthBase); }
        set
        {
            PlayerPrefs.SetInt("CurrentHealth", value);
            PlayerPrefs.Save();
        }
    }

    public static int Armor
    {
        // Armor defaults to HealthBase (100), while CurrentArmor defaults to 0.
        get { return PlayerPrefs.GetInt("Armor", HealthBase); }
        set
        {
            PlayerPrefs.SetInt("Armor", value);
            PlayerPrefs.Save();
        }
    }

    public static int CurrentArmor
    {
        get { return PlayerPrefs.GetInt("CurrentArmor", 0); }
        set
        {
            PlayerPrefs.SetInt("CurrentArmor", value);
            PlayerPrefs.Save();
        }
    }

    public static float Exp
    {
        get { return PlayerPrefs.GetFloat("Exp", 0f); }
        set
        {
            // At most one level is gained per set: with a threshold of 250, setting 700 stores 450
            // and raises the threshold to 425, and the 450 stays stored until the next set.
            if (value >= ExpToNextLevel)
            {
                var newValue = value - ExpToNextLevel;
                PlayerPrefs.SetFloat("Exp", newValue);
                // Must follow the surplus calculation, which uses the old threshold.
                ExpToNextLevel *= NextLvlMultuplier;
                Level += 1;
                // The guards let Exp change when no player or UI instance exists.
                if (PlayerControl.Instance)
                    PlayerControl.Instance.OnLevelUp();
                if (UIManager.Instance)
                    UIManager.Instance.LevelUp();
            }
            else
                PlayerPrefs.SetFloat("Exp", value);

            PlayerPrefs.Save();
        }
    }

    private const int HealthBase = 100;
    private const float NextLvlMultuplier = 1.7f;

    public static float ExpToNextLevel
    {
        // The first level needs 250, then each threshold is 1.7 times the last: 250, 425, 722.5.
        get { return PlayerPrefs.GetFloat("ExpToNextLevel", 250f); }
        set
        {
            PlayerPrefs.SetFloat("ExpToNextLevel", value);
            PlayerPrefs.Save();
        }
    }

    public static int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set
        {
            PlayerPrefs.SetInt("Level", value);
            PlayerPrefs.Save();
        }
    }

    public static int Money
    {
        get { return PlayerPrefs.GetInt("Money", 0); }
        set
        {
            PlayerPrefs.SetInt("Money", value);
            PlayerPrefs.Save();
        }
    }

    public static bool ShowArmorBonus
    {
        get { return PlayerPrefs.GetInt("ShowArmorBonus", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("ShowArmorBonus", value == true ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    #endregion
}
