/*
 * Fills a grid with twenty child buttons made from Prefab. They are named Level0 to Level19, each
 * with a matching click method name and the Start sprite, and then the UIGrid is asked to lay them
 * out.
 */
using UnityEngine;

public class SubLevelCreator : MonoBehaviour {

    public GameObject Prefab;

    void Start () {
        AddSubLevels();
    }

    void AddSubLevels() {
        for (int i = 0; i < 20; i++)
        {
            GameObject go = GSUIExtend.AddChild(this, Prefab);
            go.name = "Level" + i;
            go.GetComponent<GSUIClick>().MethodName = "Level" + i;
            go.GetComponentInChildren<UISprite>().spriteName = "Start";
        }
        GetComponent<UIGrid>().repositionNow = true;
    }

    void OnTestChange()
    {
        string testValue = GSPropExtend.GetProp<string>(this, "Test");

    }
}
