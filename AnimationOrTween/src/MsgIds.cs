/*
 * The message ids the game's screens send and listen on, under the names each screen uses. MsgDispatch
 * keys are boxed objects, so every holder is a set of int constants: an enum would never equal the int
 * the other side uses. Names that stand for a SeverInfo constant are defined from it.
 */

/// <summary>
/// GameController1's ids.
/// </summary>
public static class MsgEnum
{
    public const int SHOW_UI_TIPS = SeverInfo.SEND_LOCAL_MSG;
    public const int ET_HttpRequestOnIxdaNix = SeverInfo.RECIEVE_LOCAL_MSG;
    public const int ET_HttpRequestOnIxdaNix_setlife = (int)SeverInfo.MsgType.UPDATE_TOOL;
    public const int MSG_GOODS_CONVERT = SeverInfo.COVERT_LOCAL_MSG;
    public const int MSG_NETWORK_ANOMALY = SeverInfo.NETWORK_ANOMALY_LOCAL_MSG;
}

/// <summary>
/// GameController's ids.
/// </summary>
public static class MsgType
{
    public const int PROPS_GOLDWIN = SeverInfo.COVERT_LOCAL_MSG;
    public const int PROPS_DEDUCT = SeverInfo.RECIEVE_LOCAL_MSG;
    public const int MSG_NETWOEK_ANOMALY = SeverInfo.NETWORK_ANOMALY_LOCAL_MSG;
}

public static class MsgField
{
    public const int LOGIC = SeverInfo.SEND_LOCAL_MSG;
    public const int UI = GameMsgs.tools_num_change;
}

public static class MsgHandleId
{
    public const int LOGIC = SeverInfo.SEND_LOCAL_MSG;
    public const int NETWORK = SeverInfo.RECIEVE_LOCAL_MSG;
}

public static class GameMsgs
{
    /// <summary>
    /// The prop counts changed: the map shows them again.
    /// </summary>
    public const int tools_num_change = 0x1006;
}

public static class Define
{
    public static class MSG_ID
    {
        public const int REQUEST_SERVER = SeverInfo.SEND_LOCAL_MSG;
        public const int LOGIN_RET = SeverInfo.SDK_LOGIN_SUCCESS_LOCAL_MSG;
    }

    public static class EVENT_ID
    {
        public const int RECHARGE = SeverInfo.CALL_RECHARGE_MSG;
    }
}

public static class PropsType
{
    public static class NeedNum
    {
        public const int PROP_KING = SeverInfo.WANGZI_GUI_LAI;
        public const int PROP_LIFE = SeverInfo.SHENGMING_LIBAO;
        public const int PROP_BOMB = SeverInfo.ZHADANTANG_LIBAO;
        public const int PROP_COLOR = SeverInfo.CAISETANGGUO_LIBAO;
        public const int PROP_FREE_BOTTLENECK = SeverInfo.ZUHETANG_LIBAO;
        public const int PROP_ADD_STEP = SeverInfo.TAIKONGBU_LIBAO;
        public const int PROP_EXCHANGE = SeverInfo.JIAOHUANGONGJU_LIBAO;
        public const int PROP_WATER = SeverInfo.MOSHUSHUA_LIBAO;
    }
}

/// <summary>
/// Build indexes of the scenes.
/// </summary>
public static class Scenes
{
    public const int loadMap = 3;
}

/// <summary>
/// Board.gdesc codes of the ice cells.
/// </summary>
public static class GameDesc
{
    public const int IceOne = 6;
    public const int IceTwo = 7;
    public const int IceThree = 8;
}

public static class BlockerType
{
    public const spclType none = spclType.spTypenull;
}

namespace ZalvaNo
{
    /// <summary>
    /// The store's ids.
    /// </summary>
    public static class MsgID
    {
        public const int SEND_TO_SEVER = SeverInfo.SEND_LOCAL_MSG;
        public const int INIT_DATA = SeverInfo.INIT_LOCAL_MSG;
        public const int NETWORK_ANOMALY = SeverInfo.NETWORK_ANOMALY_LOCAL_MSG;
        public const int CLICK_BACK_UP = SeverInfo.COVERT_LOCAL_MSG;
        public const int CLICK_GIVE_UP = SeverInfo.BUYPROP_LOCAL_MSG;
        public const int NEW_EXCHANGE = SeverInfo.BUYPROP_IN_SCENE_LOCAL_MSG;
        public const int BUG_COIN = SeverInfo.RECHARGE_LOCAL_MSG;
    }

    public static class NetworkAnomalyPanel
    {
        /// <summary>
        /// RequestAbnormal's panelType while the store is open.
        /// </summary>
        public const int PROMPT_COIN = 2;
    }
}
