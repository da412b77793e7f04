using UnityEngine;
using System;

/// <summary>
/// A map's name, the scene that holds it and its preview image.
/// </summary>
[Serializable]
public class MapData
{
    public string mapName;
    public string sceneName;
    public Sprite mapPreview;
}
