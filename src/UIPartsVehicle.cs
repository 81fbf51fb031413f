/*
 * When a "CompleteMinigame" message arrives, writes the minigame reward and a part tag into the
 * child label. The index is the vehicle type's enum value minus one, so a reward of 3 with type
 * value 2 gives "3 X [part1]".
 */
using UnityEngine;

public class UIPartsVehicle : MonoBehaviour {
    UILabel m_label;

    void Awake() {
        Messenger<JobType, bool>.AddListener("CompleteMinigame", new Callback<JobType, bool>(OnCompleteMinigame));
        m_label = gameObject.GetComponentInChildren<UILabel>();
    }

    void OnDestroy() {
        Messenger<JobType, bool>.RemoveListener("CompleteMinigame", new Callback<JobType, bool>(OnCompleteMinigame));
    }
    
    private void OnCompleteMinigame (JobType type, bool win) {
        int index = (int)VehiclePartController.Instance.GetVehicleType(type) - 1;
        m_label.text = MinigameLauncher.Instance.GetMinigameReward(type.ToString(), Application.loadedLevelName).ToString() + " X [part" + index.ToString() + "]";
    }
}
