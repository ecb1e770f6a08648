/*
 * Plays a banner animation, then clears every bomb piece from the board before handing over to the
 * reward step. Start scales the object up, and its oncomplete runs finish_one, which slides it to
 * y 497 and then runs finish_three. That method scans the grid, scores and removes each bomb, and
 * schedules _showtime, which flags the board, adds the reward and destroys the banner.
 */
using UnityEngine;

public class ShowTime : MonoBehaviour {
    GameObject board;

	void Start () {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        GameObject.Find("MainPanel").GetComponent<UIControllerGame>().button_set_false();

        gameObject.ScaleTo(new object[] { "scale", new Vector3(359, 60, 1), "time", 0.7f, "EaseType", iTween.EaseType.easeOutElastic, "oncomplete", "finish_one", "oncompletetarget", gameObject });
    }

    void finish_one() {
        gameObject.MoveTo(new object[] { "position", new Vector3(gameObject.transform.localPosition.x, 497, 0), "time", 0.4f, "delay", 0.6f, "EaseType", iTween.EaseType.linear, "oncomplete", "finish_three", "oncompletetarget", gameObject });
    }

    void finish_three() {
        board = GameObject.Find("board01");

        float delayTime = 0;

        // Bombs are cleared at once; each one only adds 0.1 s to the wait before _showtime, so
        // three bombs give 0.3 s. The call is made at the last cell, so a grid with zero columns
        // or rows never schedules it.
        for (int i = 0; i < Board.columns; i++) {
            for (int j = 0; j < Board.rows; j++) {
                if (Board.PlayingPieces[i, j] != null && Board.PlayingPieces[i, j].pieceScript.isBombPiece) {
                    int[] arr = { i, j };
                    _des_bombPieces(arr);
                    delayTime += 0.1f;
                }

                if (i == Board.columns - 1 && j == Board.rows - 1) {
                    Invoke("_showtime", delayTime);
                }
            }
        }
    }

    void _showtime() {
        board.GetComponent<Board>().showTimeOverBo = true;
        board.GetComponent<Reward>().AddShowReward();
        Destroy(gameObject);
    }

    void _des_bombPieces(int[] _arr) {
        int column = _arr[0];
        int row = _arr[1];

        int _points = 3000;
        ScoresManager.AddPoints(_points);
        board.GetComponent<Board>().effect_showScore(column, row, _points);

        GameObject pieceDestroyedEmitter = Instantiate(
            board.GetComponent<Board>().pieceDestroyedEffect,
            Board.PlayingPieces[column, row].pieceScript.transform.position,
            Quaternion.identity);
        pieceDestroyedEmitter.transform.localScale = Board.generalScale;
        pieceDestroyedEmitter.layer = 8;
        board.GetComponent<Board>().checkScore(column, row, false, true);
    }

    void Update() {

    }
}
