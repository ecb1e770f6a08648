//游戏暂停委托
public delegate void GamePausedDelegate();

//关卡清除委托
public delegate void LevelClearedDelegate();

//超时委托
public delegate void TimedOutDelegate();
