using UnityEngine;

//滑动类型
public struct SlideType
{
	/// <summary>
	/// 0 means the slide clears nothing, 1 means it clears.
	/// </summary>
	public int type;	//为0时无消除，为1时消除
	public int x;		//目标位置
	public int y;
}

/// <summary>
/// Used as message ids for BugText.Show and as a grid index: down1 and ok are shown on success,
/// down2 when offline.
/// </summary>
public enum BackFlag {count,down1,down2,ok}
//方向
public enum MoveType
{
	/// <summary>
	/// The only negative direction; Begin is fixed at 0 and the rest count up from it.
	/// </summary>
	UpOrluOrru = -1,//std="MottleOut"  跟-1 std="PinIn"  //pat -2
	Begin = 0,	//"Create"创建时方向
	Up,			//"FallToBottom"  "MottleIn"
	Rightup,		//"RowTile"  "MottleIn"
	Leftup,	//"PinIn"  "RowTile"  "Color"
	UpOrrightup,			//"UpOrRightup"			"MottleOut"
	UpOrleftup,			//"UpOrLeftup"		"PinIn"
	Appoint,		//指定位置说生成的方块方向
	Stay,		//碎开原地不动
	BeginorAppoint,		//两者等级之间的结合
	Jump,	//来吧，蹦跶吧
}

//特殊方块种类
public enum PieceColour
{
	/// <summary>
	/// Values below 0 are not colours; real colours start at Blue = 0, and Special onward are
	/// special piece kinds.
	/// </summary>
	Null = -2, 
	Normal = -1,
	Blue=0 , 
	Green,  
	Orange,  
	Purple, 
	Red, 
	Yellow,
	Special,
	hexapodPiece,
	Vines,
	BombPiece,
	Cage,
	Shale,
	Chomper
}

public enum GameStyle
{
	Standard,
	Marinas,
}

public enum LevelType
{
	steppass,
	timepass,
	collectpass,
	deletepass,
	defined
}
public enum TileType
{
	NoTile = -1, 
	Done,		//空白阻挡块
	TodoNormal,	//1可移动阻挡块
	TodoStrong, //2移动两次
	TodoExtraStrong,	//3移动三次
	TodoSuperStrong,	//4移动四次
	BlockedTile,	//固定阻挡块
	Ice,			//冰块
	Ice2,			//冰块2
	Stone,			//石头阻挡块
	Chomper			//食人花
}

//因为移动阻挡块加载资源方式不同，所以要进行区分
public enum StoType
{
	TodoNormal = 1,
	Ice = 6,
	Ice2,
	Stone	//石头阻挡块
}

//特殊消除方块状态类型
public enum spclSta
{
	spStaNormal,
	spStaXstriped,		//横条消除
	spStaYstriped,		//竖条消除
	spStawrapped,		//包装纸
	spStacolor,			//彩虹
	spStaswapped
}

//特殊消除方块的类型
public enum spclType
{
	spTypeNormal,
	spTypenull = spTypeNormal,
	spTypeXstriped,
	spTypeYstriped,
	spTypewrapped,
	spTypecolor
}
