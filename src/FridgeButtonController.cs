/*
 * Close button of the opened fridge: it finds the object tagged fridge, hides itself, plays a
 * click and closes the door.
 */
using UnityEngine;

public class FridgeButtonController : MonoBehaviour
{
    FridgeController fridge;



    public void OnClose()
    {
        fridge = GameObject.FindGameObjectWithTag("fridge").gameObject.GetComponent<FridgeController>();
        if (fridge == null)
        {
            print("没有找到冰箱上面的脚本");
            return;
        }
        transform.gameObject.SetActive(false);
        AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
        fridge.CloseDoor();

    }
}
