/*
 * Aims the shot. While the button is held it turns toward the pointer's world point pushed to z
 * 100, and on release it asks the manager to shoot and then hides.
 */
using UnityEngine;

public class UI_FootballArrow : MonoBehaviour
{
    Vector3 vec;

    UI_FootballManager ui_Manager;

    public void Init(UI_FootballManager ui_Manager)
    {
        this.ui_Manager = ui_Manager;
        gameObject.SetActive(true);
    }

    void Update()
    {

        if (UI_ToysGameController.instance.isBegin)
            return;

        if (Input.GetMouseButton(0))
        {
            vec = UI_ToysGameController.instance.uiCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.LookAt(new Vector3(vec.x, vec.y, 100));

        }
        else if (Input.GetMouseButtonUp(0))
        {
            ui_Manager.Shoot();
            gameObject.SetActive(false);
        }
    }
}
