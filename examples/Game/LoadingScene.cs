// The host's part of the loading screen (scene 3): Map_loading fades its panel in while loading_a
// bounces the six candies; when the last lands, the scene myglobal.loadScenes names is loaded.
using UnityEngine;
using static TitleScene;

public static class LoadingScene
{
    public static Map_loading Build()
    {
        GameObject root = Add("Loading", null);
        Map_loading loading = root.AddComponent<Map_loading>();
        loading.loadingPanel = Add<UIPanel>("LoadingPanel", root);
        loading.loadingPanel.alpha = 0;
        loading_a candies = Add<loading_a>("Candies", root);
        candies.Center = Add("Center", root).transform;
        candies.loadingController = loading;
        candies.Red = Add("Red", root);
        candies.Orange = Add("Orange", root);
        candies.Yellow = Add("Yellow", root);
        candies.Green = Add("Green", root);
        candies.Blue = Add("Blue", root);
        candies.Purple = Add("Purple", root);
        root.SetActive(true);
        return loading;
    }
}
