using UnityEngine;

/// <summary>
/// Shows a map's preview image and name from its MapData.
/// </summary>
public class MapItem : MonoBehaviour 
{

    public MapData mapData;
    public UI2DSprite mapPreview;
    public UILabel mapName;

	// Use this for initialization
	void Start () 
    {
        mapPreview.sprite2D = mapData.mapPreview;
        mapName.text = mapData.mapName;
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}
}
