/*
 * Carousel of item sprites. Each swipe moves every sprite into its neighbour's slot and shows the
 * matching list. Start caches each sprite's TweenPosition and TweenScale and sets finishedCount to the
 * sprite count. On release, Count reads the swipe direction, steps index with wraparound, tweens
 * each sprite to its neighbour's current position and scale, and then shows lists[index]. finishedCount also
 * works as a finish counter. It is zeroed when a rotation starts and FinisedMove adds one, so a
 * new swipe is accepted only once finishedCount is back to items.Length.
 */
using UnityEngine;

public class OnDownPropClass : MonoBehaviour {

    public UISprite[] items;

    public GameObject[] lists;

    public UIScrollBar scrollBar;

    public float distance = 20f;

    TweenPosition[] itweenPoss;
    TweenScale[] itweenScas;

    int index;
    int finishedCount;

    Vector3 MousePoint;
	// Use this for initialization
	void Start () {
        finishedCount = items.Length;
        itweenPoss = new TweenPosition[finishedCount];
        itweenScas = new TweenScale[finishedCount];
        for (int i = 0; i < items.Length; i++)
        {
            itweenPoss[i] = items[i].GetComponent<TweenPosition>();
            itweenScas[i] = items[i].GetComponent<TweenScale>();
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnPress(bool isPressed)
    {
        if(!isPressed)
        {
            Count();
        }
        MousePoint = Input.mousePosition;
    }

    void Count()
    {
        // direction becomes 2 when the pointer moved right by more than distance, 1 when it moved left,
        // and 0 when there was no swipe.
        int direction = 0;
        if(MousePoint.x < Input.mousePosition.x - distance)
        {
            direction = 2;
        }
        if(MousePoint.x > Input.mousePosition.x + distance)
        {
            direction = 1;
        }

        // This blocks a new rotation until every sprite's tween has reported through FinisedMove.
        if (finishedCount == items.Length && direction != 0)
        {
            finishedCount = 0;

            if (direction == 1)
            {
                Left();
            }
            else
            {
                Right();
            }

            for (int i = 0; i < items.Length; i++)
            {
                Vector3 targetPos, targetScale;
                
                if (direction == 1)
                {
                    LeftMove(i,out targetPos, out targetScale);
                }
                else
                {
                    RightMove(i, out targetPos, out targetScale);
                }
                MoveProp(i, targetPos, targetScale);
            }

            ShowList();
        }
    }

    /// <summary>
    /// Wraps from the last index to 0. Right wraps the other way, from 0 to items.Length - 1.
    /// </summary>
    void Left()
    {
        index++;
        if (index > items.Length - 1)
        {
            index = 0;
        }
    }
    
    void Right()
    {
        index--;
        if (index < 0)
        {
            index = items.Length - 1;
        }
    }
    
    /// <summary>
    /// Sprite i takes the slot of sprite i-1, and sprite 0 takes the last one. For example, with 3
    /// sprites, 0 goes to slot 2, 1 to slot 0 and 2 to slot 1. RightMove does the reverse.
    /// </summary>
    void LeftMove(int i, out Vector3 pos, out Vector3 scale)
    {
        if (i > 0)
        {
            pos = items[i - 1].transform.localPosition;
            scale = items[i - 1].transform.localScale;
        }
        else
        {
            pos = items[items.Length - 1].transform.localPosition;
            scale = items[items.Length - 1].transform.localScale;
        }
    }
    
    void RightMove(int i, out Vector3 pos, out Vector3 scale)
    {
        if (i < items.Length - 1)
        {
            pos = items[i + 1].transform.localPosition;
            scale = items[i + 1].transform.localScale;
        }
        else
        {
            pos = items[0].transform.localPosition;
            scale = items[0].transform.localScale;
        }
    }

    void MoveProp(int i,Vector3 pos, Vector3 scale)
    {
        // The selected sprite gets depth 1 so that it draws over the others at depth 0.
        if (index == i)
        {
            items[i].depth = 1;
        }
        else
        {
            items[i].depth = 0;
        }
        // Each tween starts from the sprite's current position, so a swipe moves sprites from
        // where they are now.
        itweenPoss[i].from = itweenPoss[i].transform.localPosition;
        itweenPoss[i].to = pos;
        itweenPoss[i].Reset();
        itweenPoss[i].enabled = true;

        itweenScas[i].from = itweenPoss[i].transform.localScale;
        itweenScas[i].to = scale;
        itweenScas[i].Reset();
        itweenScas[i].enabled = true;
    }

    void FinisedMove()
    {
        finishedCount ++;
    }

    void ShowList()
    {
        for (int i = 0;i < lists.Length;i++)
        {
            if (i == index)
            {
                lists[i].gameObject.SetActive(true);
                // The list starts at y 1500. iTween then moves only its y to 0.12, in world space,
                // over 0.4 seconds.
                lists[i].transform.localPosition = new Vector3(-180,1500,0);
                iTween.MoveTo(lists[i].gameObject, iTween.Hash("y", 0.12f, "time", 0.4, "easetype", "linear"));
            }
            else
            {
                lists[i].gameObject.SetActive(false);
            }
        }

        // Resets the scroll bar to its start for the newly shown list.
        scrollBar.scrollValue = 0f;
    }
}
