/*
 * A flower pot that starts hidden. Clicked with no UI open and LD within 3 units, it plays
 * FarHuabanSound if XL is over 3 units from LD; otherwise it calls LD's MoveType(true, false) and
 * hides itself.
 */
using UnityEngine;

/// <summary>
/// 花盆。
/// </summary>
public class HuabanController : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }

    void OnMouseDown()
    {
        if (Global.isOpenUI)
        {
            return;
        }

        if (Vector3.Distance(transform.position, PlayerLDController.instance.transform.position) <= 3f)
        {
            if (Vector3.Distance(PlayerLDController.instance.transform.position, PlayerXLController.instance.transform.position) > 3f)
            {
                AudioManager.PlayConflict(Global.TaltanorAIFolder, Global.FarHuabanSound, false);
                return;
            }

            PlayerLDController.instance.MoveType(true, false);
            gameObject.SetActive(false);
        }
    }
}
