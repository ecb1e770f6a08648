using UnityEngine;

/// <summary>
/// The level's end bonus, on "board01" beside Board: AddShowReward turns each move left into
/// bonus points, one every 0.15 s, then state 2 tells Board to show the result.
/// </summary>
public class Reward : MonoBehaviour {
    public const int MOVE_POINTS = 500;     //每剩一步的奖励分

    public int state;                       //0 游戏中, 1 发奖励, 2 奖励发完
    public int MoveNumber = -1;             //还要换成奖励的步数, -1 没在换
    float _time;

    public void AddShowReward() {
        if (state != 0) {
            return;
        }
        state = 1;
        MoveNumber = Board.levelStyle == LevelType.timepass ? 0 : Mathf.Max(Board.MoveNum, 0);
    }

    void Update() {
        if (state != 1) {
            return;
        }
        _time += Time.deltaTime;
        if (_time < 0.15f) {
            return;
        }
        _time = 0;
        if (MoveNumber > 0) {
            MoveNumber--;
            Board.MoveNum--;
            ScoresManager.AddPoints(MOVE_POINTS);
            Board.Instance.effect_showScore(Random.Range(0, Board.columns), Random.Range(0, Board.rows), MOVE_POINTS);
        } else {
            MoveNumber = -1;
            state = 2;
        }
    }
}
