/*
 * Switches the map screen to the first selected of three toggles: it shows that map, fills its
 * words, then points currentMapIndex at it so MapManager's per-frame dragon and camera work follow
 * the new map.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapToggle : MonoBehaviour
{

    public Toggle[] mapToggle;
    /// <summary>
    /// 地图单选
    /// </summary>
    public void MapChoose()
    {
        if (mapToggle[0].isOn)
        {
            MapManager.instance.OpenMap(0);
            MapManager.instance.WordInit(1);
            MapManager.instance.currentMapIndex = 0;
        }
        else if (mapToggle[1].isOn)
        {
            MapManager.instance.OpenMap(1);
            MapManager.instance.WordInit(2);
            MapManager.instance.currentMapIndex = 1;
        }
        else if (mapToggle[2].isOn)
        {
            MapManager.instance.OpenMap(2);
            MapManager.instance.WordInit(3);
            MapManager.instance.currentMapIndex = 2;
        }
    }
}
