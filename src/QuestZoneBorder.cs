/*
 * Draws the quest zone border with a scrolling texture and checks each frame whether the player
 * has left the zone. The radius is half the mesh's world bounds depth. At or beyond it, the border
 * warning shows for the linked quest, and inside it the warning hides.
 */
using UnityEngine;

public class QuestZoneBorder : MonoBehaviour {
    [SerializeField]
    private float _offsetAnimSpeed = 0.5f;

    private QuestBase _linkedQuest;
    private Transform _player;

    private Transform _trns;
    private MeshRenderer _mesh;
    private Material _mat;

    private float _borderRadius;

    private void Awake() {
        _trns = transform;
        _mesh = GetComponent<MeshRenderer>();
        _mat = _mesh.material;
        // Example: bounds 40 units deep give a radius of 20.
        _borderRadius = _mesh.bounds.size.z / 2;
    }

    public void Init(QuestBase linkedQuest, Transform player) {
        _linkedQuest = linkedQuest;
        _player = player;
        gameObject.SetActive(true);
    }
	
	private void Update () {
        var offset = _mat.mainTextureOffset;
        // The texture scrolls along V at _offsetAnimSpeed units per second.
        offset.y += _offsetAnimSpeed * Time.deltaTime;
        _mat.mainTextureOffset = offset;

        if (Vector3.Distance(_trns.position, _player.position) >= _borderRadius) {
            UIManager.Instance.ShowQuestBorderWarning(true, _linkedQuest);
        } else {
            UIManager.Instance.ShowQuestBorderWarning(false, null);
        }
	}
}
