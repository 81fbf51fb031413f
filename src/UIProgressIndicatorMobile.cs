/*
 * Fills two child labels, rewardScored and rewardRequired, with the player's wins within the
 * current difficulty of the selected job and the wins that difficulty requires. Every time the
 * object is enabled, it reads the job type from the object tagged MobileInitializer. It then asks
 * MinigameLauncher for the difficulty and its goal and reads the total wins from User.
 */
using UnityEngine;

public class UIProgressIndicatorMobile : MonoBehaviour {
    GameObject initializer;
    int lastPlayed;
    UILabel labelCurrentWins, labelTargetWins;
    JobType selectedJobtype;

    void Awake () {
        initializer = GameObject.FindGameObjectWithTag("MobileInitializer");
        labelCurrentWins = transform.Find("rewardScored").gameObject.GetComponent<UILabel>();
        labelTargetWins = transform.Find("rewardRequired").gameObject.GetComponent<UILabel>();
    }

    void OnEnable () {
        selectedJobtype = initializer.GetComponent<InitLaunchMinigame>().GetCurrentJobType;

        int difficulty = GetDifficultyForJobType(selectedJobtype);
        int targetWins = GetTargetWinsForJobType(selectedJobtype, difficulty);

        //currentWins is calculated (previous targetWins had to be reached)
        int currentWins = User.Instance.GetWins(initializer.GetComponent<InitLaunchMinigame>().GetCurrentJobType.ToIndex());

        SetUIProgress(currentWins, targetWins, difficulty);
    }

    void SetUIProgress (int _currentWins, int _targetWins, int _difficulty) {
        _currentWins = CalculateFromPreviousTargetWins(_currentWins, _targetWins, _difficulty);

        labelCurrentWins.text = _currentWins.ToString();
        labelTargetWins.text = _targetWins.ToString();
    }

    /// <summary>
    /// Turns the total wins into wins counted since the previous difficulty's goal. For example, at
    /// difficulty 2 with a previous goal of 5, a total of 8 gives 3 and a total of 5 gives 0. At
    /// difficulty 0, or when the previous goal is negative, the total is returned unchanged.
    /// </summary>
    int CalculateFromPreviousTargetWins (int _currentWins, int _targetWins, int _difficulty) {
        //If not first difficulty
        if (_difficulty != 0) {
            _difficulty--;                              
            int _previousTargetWins = GetTargetWinsForJobType(selectedJobtype, _difficulty);
            
            if (_previousTargetWins >= 0) { //if targetWins for the previous difficulty exist
                //If maxium value reached, count start from zero
                if (_currentWins == _previousTargetWins)
                    _currentWins = 0;
                else
                    _currentWins -= _previousTargetWins;
            }
        }
        return _currentWins;
    }

    int GetDifficultyForJobType (JobType type) {
        return MinigameLauncher.Instance.GetDifficultyLevel(type);
    }

    int GetTargetWinsForJobType (JobType type, int difficulty) {
        return MinigameLauncher.Instance.GetGoalForDifficulty(type, difficulty);
    }
}
