/*
 * Runs the out-of-moves panel. In Awake it registers a ZalvaNo.MsgDispatch listener that grants
 * moves through GameController1.addMoveToAdvert, and OnDestroy removes it. Start finds the
 * controller on "Game" and the Board on "board01", points the stop button's messages at the
 * controller and shows the advert button only if moves were not already added this way. It then
 * lays out goal rows by level type. PrompaddMoveNum sends a props-deduction request, and
 * buyFailure and outBuy bring the buttons back afterwards.
 */
using UnityEngine;

public class MoveOverPanel : MonoBehaviour {
	//ContinueButton to Collider, stopGameButton to Collider, watchAdvertButton to SetActive;
	public GameObject ContinueButton, stopGameButton, watchAdvertButton;
	public UILabel ScoreLabel;
    public GameObject ScoreExplain;
	public UILabel OneLabel;
	public UISprite OneExplain;
	public UILabel TwoLabel;
	public UISprite TwoExplain;
	
	private GameController1 gameController;
	private Board board;
    public GameObject buyLoading, buyPromp, notNetwork;

	/// <summary>
	/// Registering in Awake makes the listener exist before Start runs; the matching removal in
	/// OnDestroy stops the dispatcher from calling into a destroyed panel.
	/// </summary>
	void Awake() {
		ZalvaNo.MsgDispatch.AddListener("MoveOver_addMoveCallback", AddMoveMsg);
	}
	
	// Use this for initialization
	void Start () {
		gameController = GameObject.Find("Game").GetComponent<GameController1>();
		board = GameObject.Find("board01").GetComponent<Board>();
		stopGameButton.GetComponent<UIButtonMessage>().target = gameController.gameObject;
        // Once isAddMoveWithMoveOver is true, the advert option is hidden.
        watchAdvertButton.SetActive(!gameController.isAddMoveWithMoveOver);
        Conditional();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy() {
		ZalvaNo.MsgDispatch.RemoveListener("MoveOver_addMoveCallback", AddMoveMsg);
	}

	void AddMoveMsg(object nparam) {
		gameController.addMoveToAdvert();
	}

	void Conditional() {
		// Score row positions are set for every level type; a type not listed in the switch leaves
		// the other rows as authored.
		ScoreExplain.transform.localPosition = new Vector3(-73.46f, 130.72f, -2f);
		ScoreLabel.transform.localPosition = new Vector3(-51f, 130.72f, -2f);
		switch (Board.levelStyle) {
		case LevelType.steppass:
			ScoreLabel.text = ScoresManager.CurrentPoints + "/" + Board.targetScore[0];
			GSExtends.SetActive(OneLabel, false);
			GSExtends.SetActive(OneExplain, false);
			GSExtends.SetActive(TwoLabel, false);
			GSExtends.SetActive(TwoExplain, false);
			break;
		case LevelType.deletepass:
			int rows = Board.rows;
			int columns = Board.columns;
			int iceLeft = 0;
			// Same ice count as the lose panel: gdesc is [column, row], and any of the three ice
			// states counts as one cell.
			for (int i = 0; i < rows; i++) {
				for (int j = 0; j < columns; j++) {
					if (Board.gdesc[j, i] == GameDesc.IceOne || Board.gdesc[j, i] == GameDesc.IceTwo || Board.gdesc[j, i] == GameDesc.IceThree) {	
						iceLeft++;
					}
				}
			}

            ScoreLabel.text = ScoresManager.CurrentPoints + "/" + Board.targetScore[0];
            OneLabel.transform.localPosition = new Vector3(-4.9f, 94.132f, -2f);
            OneExplain.transform.localPosition = new Vector3(-34.35f, 94.132f, -2f);
            // Shows ice cleared against the level's starting count; for example IceNum 10 with 3
            // left shows "7/10".
            OneLabel.text = (board.IceNum - iceLeft) + "/" + board.IceNum.ToString();
            OneExplain.spriteName = "bing2";
			GSExtends.SetActive(TwoLabel, false);
			GSExtends.SetActive(TwoExplain, false);
            break;
		case LevelType.collectpass:
			// 初级目标
			ScoreLabel.text = ScoresManager.CurrentPoints + "/" + Board.targetScore[0];
			// 中级目标
			OneLabel.text = string.Format(board.hex_oneStr, board.hexapod_one_start - board.hexapod_oneNum);
            OneExplain.spriteName = "teshu3";
			// With two piece types, the rows sit side by side at x -78 and 62; with only one, the
			// first row is centred at -4.9 and the second is hidden.
			if (board.hexapod_two_start != 0) {
                OneLabel.transform.localPosition = new Vector3(-78f, 94.132f, -2f);
                OneExplain.transform.localPosition = new Vector3(-107.5273f, 94.132f, -2f);
                TwoLabel.transform.localPosition = new Vector3(62f, 94.132f, -2f);
                TwoExplain.transform.localPosition = new Vector3(33.37f, 94.132f, -2f);
				TwoLabel.text = string.Format(board.hex_twoStr, board.hexapod_two_start - board.hexapod_twoNum);
				TwoExplain.spriteName = "teshu1";
			} else {
                OneLabel.transform.localPosition = new Vector3(-4.9f, 94.132f, -2f);
                OneExplain.transform.localPosition = new Vector3(-34.35f, 94.132f, -2f);
				GSExtends.SetActive(TwoLabel, false);
				GSExtends.SetActive(TwoExplain, false);
			}
            break;
		}
	}

    //锁读条，发送服务器请求
    void PrompaddMoveNum()
    {
        // The loading view is shown and Continue hidden only when a stored add-move item exists,
        // but the deduction message below is sent in either case.
        if (PlayerPrefs.GetInt("addMove_num") > 0)
        {
            buyLoading.SetActive(true);
            ContinueButton.SetActive(false);
        }
        // Asks for one addMove item to be deducted, sent as a local message through the
        // dispatcher.
        SeverInfo.MsgData _msg = new SeverInfo.MsgData();
        _msg.type = SeverInfo.MsgType.PROPS_DEDUCT;
        _msg.props_id = SeverInfo.MsgProps.addMove;
        _msg.num = 1;
        _msg.msg = SeverInfo.MsgProps.addMove;
        ZalvaNo.MsgDispatch.SendMsg(SeverInfo.SEND_LOCAL_MSG, _msg, false);
    }

    void awardAddMoveNum()
    {
        Recieve.WatchAdvert("MoveOver_addMove");
    }


    /// <summary>
    /// Re-enables both button colliders, hides the loading view and shows the failure prompt;
    /// outBuy does the same without the prompt.
    /// </summary>
    public void buyFailure()
    {
        ContinueButton.GetComponent<Collider>().enabled = true;
        stopGameButton.GetComponent<Collider>().enabled = true;
        buyLoading.SetActive(false);
        buyPromp.SetActive(true);
		ContinueButton.SetActive(true);
    }
    // 退出购买状态
    public void outBuy() {
        ContinueButton.GetComponent<Collider>().enabled = true;
        stopGameButton.GetComponent<Collider>().enabled = true;
        buyLoading.SetActive(false);
        ContinueButton.SetActive(true);
    }
}
