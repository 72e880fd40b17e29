/*
 * Keeps one AnalyticManager across scene loads: the first to wake becomes Instance and survives
 * loads, and any later copy destroys its own object. The reward methods only log fixed lines.
 */
using UnityEngine;

public class AnalyticManager : MonoBehaviour {
    public static AnalyticManager Instance;

    private void Awake() {
        if (!Instance) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        } else {
            if (!ReferenceEquals(Instance, this)) {
                Destroy(gameObject);
            }
        }
    }

    public void RewardRequested() {
        Debug.Log("Analytics: RewardRequested");
    }

    public void RewardShown() {
        Debug.Log("Analytics: RewardShown");
    }

    public void RewardedVideoFinishedCallback() {
        Debug.Log("Analytics: RewardedVideoFinished");
    }
}
