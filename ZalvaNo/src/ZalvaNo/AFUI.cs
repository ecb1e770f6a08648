/*
 * Base MonoBehaviour whose virtual AFUIInit hook takes one untyped parameter and does nothing by
 * default.
 */
using UnityEngine;

namespace ZalvaNo
{
	public class AFUI : MonoBehaviour
	{
		#region 生命周期
		public virtual void AFUIInit(object param)
		{
		}
		#endregion
	}
}
