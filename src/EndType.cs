/// <summary>
/// Names three kinds of ending: HeroDeath, MissionDeath and MissionFailed.
/// </summary>
public enum EndType
{
    HeroDeath,
    MissionDeath,
    MissionFailed
}
