using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's config (Resources/config) for the start scene.
/// </summary>
public class ConfigLoader : MonoBehaviour
{
    private static ConfigLoader instance;

    public static ConfigLoader GetSingleton()
    {
        return instance;
    }

    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    public void LoadConfig(Action<Dictionary<string, object>> callback)
    {
        TextAsset config = Resources.Load<TextAsset>("config");
        callback(MiniJSONSelf.Json.Deserialize(config.text) as Dictionary<string, object>);
    }
}
