/*
 * Turns the UI camera's press, drag and drop callbacks into named messages for a drag-and-drop
 * item. A press with AllowDrag schedules BeginDrag through SendR after DRAG_SLEEP_TIME. Until
 * something sets the static DragDropTarget, a release or a drag cancels that pending send. Once a
 * target is set, each drag moves that shared target to the cursor and reports hover changes with
 * DragEnter and DragLeave, and a release sends EndDrag. OnDrop sends Drop only while a target
 * exists and AllowDrop is true.
 */
using UnityEngine;

/// <summary>
/// 拖拉掉落程式
/// 此程式可讓父物件移動, 但不會變動自身的LocalPosition
/// 這樣設置的目的在於, 自身的效果可以正常顯示. 例如 : 碰撞等
/// </summary>
public class ZGCDragDrop : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////////

    #region 內部常數

    private const float DRAG_SLEEP_TIME = 0.25f;

    private const string BEGIN_DRAG = "BeginDrag";
    private const string END_DRAG = "EndDrag";
    private const string DROP = "Drop";
    private const string DRAG_ENTER = "DragEnter";
    private const string DRAG_LEAVE = "DragLeave";

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 共有屬性

    /// <summary>
    /// 拖拉掉落的目標物件
    /// </summary>
    public static GameObject DragDropTarget { get; set; }

    /// <summary>
    /// 允許拖曳
    /// </summary>
    public bool AllowDrag { get; set; }

    /// <summary>
    /// 允許掉落
    /// </summary>
    public bool AllowDrop { get; set; }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 內部欄位

    /// <summary>
    /// 全域發送器
    /// </summary>
    private GSSenderR _GSSenderR;

    /// <summary>
    /// The object last reported with DragEnter, compared against the current touch to detect hover
    /// changes.
    /// </summary>
    private GameObject _DragHoverTarget;

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 生命週期

    /// <summary>
    /// 按下時
    /// </summary>
    private void OnPress(bool isDown)
    {
        // 拖放處理
        if (isDown)
        {
            // 為了讓某些點擊觸發拖曳的處理
            if (AllowDrag)
            {
                // The handle is kept so that a release or an early drag can cancel BeginDrag
                // before it fires.
                _GSSenderR = this.SendR(BEGIN_DRAG, DRAG_SLEEP_TIME);
            }
        }
        else
        {
            // 按下時間太長
            if (DragDropTarget == null && _GSSenderR != null)
            {
                _GSSenderR.CancelRepeatSend();
            }
            else if (DragDropTarget != null)
            {
                // Reached only when a target is set, that is once a drag has begun.
                this.Send(END_DRAG);
            }
        }
    }

    /// <summary>
    /// 拖曳時
    /// </summary>
    /// <param name="delta">移動偏移量</param>
    private void OnDrag(Vector2 delta)
    {
        // 按下時間太長
        if (DragDropTarget == null && _GSSenderR != null)
        {
            _GSSenderR.CancelRepeatSend();
        }
        else
        {
            // 沒有拖曳目標
            if (DragDropTarget == null)
            {
                return;
            }

            // 滑鼠目前的座標
            DragDropTarget.transform.position = GetMousePosition(DragDropTarget.transform.parent.position);

            // Moving from A to B sends DragLeave for A and then DragEnter for B. Moving onto
            // nothing sends only DragLeave, so every enter is paired with one leave.
            GameObject curTouch = UICamera.currentTouch.current;
            if (_DragHoverTarget != curTouch)
            {
                if (_DragHoverTarget != null)
                {
                    this.Send(DRAG_LEAVE, GSSendType.Self, _DragHoverTarget);
                }

                _DragHoverTarget = curTouch;
                if (_DragHoverTarget != null)
                {
                    this.Send(DRAG_ENTER, GSSendType.Self, curTouch);
                }
            }
        }
    }

    /// <summary>
    /// 掉落時
    /// </summary>
    private void OnDrop(GameObject go)
    {
        if (DragDropTarget == null)
        {
            return;
        }

        if (AllowDrop)
        {
            this.Send(DROP, GSSendType.Self, go);
        }
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 公用方法

    /// <summary>
    /// 滑鼠目前的座標
    /// </summary>
    /// <returns>傳回與目前物件相同層面的滑鼠座標</returns>
    public Vector3 GetMousePosition(Vector3 parentPosition)
    {
        // The ray origin gives the world x and y under the cursor; z comes from the parent so the
        // dragged object stays on its parent's depth plane.
        Vector3 origin = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
        return new Vector3(origin.x, origin.y, parentPosition.z);
    }

    /// <summary>
    /// 取得目標座標
    /// </summary>
    public Vector3 GetTargetPosition()
    {
        // Only x and y of the result are kept; z is zero.
        Vector3 viewport = Camera.main.WorldToViewportPoint(Camera.main.ViewportToWorldPoint(this.transform.position));
        return new Vector3(viewport.x, viewport.y);
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////
}
