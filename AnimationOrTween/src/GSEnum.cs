//消息转发类型
public enum GSSendType
{
	/// <summary>
	/// Self: only this object's components.
	/// </summary>
	Self, // --通知此组件下面所有继承了ExcuteEvent里面方法的组件
	/// <summary>
	/// Upwards: parents.
	/// </summary>
	Upwards, // --通知所有的亲
	/// <summary>
	/// Broadcast: children.
	/// </summary>
	Broadcast, // --通知所有的子
}


public enum GSUICrtrMoment: int{
	Start,
	Custom,
	AfterStart
}
