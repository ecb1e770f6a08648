/*
 * Pages a UIGrid sideways by one cell per swipe. OnPress records the press position and the
 * pointer. On release, if no move is running, Count compares the pointer's x with its value at the
 * press and calls Move. Move tweens from the press position by one cellWidth and sets isMoving
 * until MoveOver clears it.
 */
using UnityEngine;

public class MOMOUIDrag : MonoBehaviour {
    public int num;
    public float distance = 20f;

    Vector3 MousePoint;
    Vector3 pressPoint;

    TweenPosition tween;

    float cellWidth;
    private bool isMoving;
	// Use this for initialization
	void Start () {
        tween = GetComponent<TweenPosition>();
        cellWidth = GetComponent<UIGrid>().cellWidth;
	}
	
	// Update is called once per frame
	void Update () {

	}
    
    void OnPress(bool isPressed)
    {
        // A release during a running tween also takes the else branch, so it only updates
        // pressPoint and pages nothing.
        if(!isPressed && !isMoving)
        {
            Count();
        }
        else
        {
            pressPoint = transform.localPosition;
        }
        MousePoint = Input.mousePosition;
    }

    void Count()
    {
        // A swipe to the right moves the grid only while x < 0. A swipe to the left moves it only
        // while x > -cellWidth*(num-1). For example, with num 4 and cellWidth 200, the grid stops
        // at -600.
        if(MousePoint.x < Input.mousePosition.x - distance)
        {
            if(transform.localPosition.x < 0)
            Move(cellWidth);
        }
        else if (MousePoint.x > Input.mousePosition.x + distance)
        {
            if( transform.localPosition.x > (-cellWidth * (num-1)))
                Move(-cellWidth); 
        }
    }

    void Move(float dis)
    {
        Vector3 targetPoint = new Vector3(transform.localPosition.x + dis, transform.localPosition.y, transform.localPosition.z);
        tween.from = pressPoint;
        tween.to = targetPoint;
        tween.Reset();
        tween.enabled = true;
        isMoving = true;
    }

    void MoveOver()
    {
        isMoving = false;
    }
}
