/*
 * Shows either the whole or the broken model of an obstacle, based on its saved ObstacleState. A
 * broken one also shows an item prompt. Fix turns a broken obstacle into a whole one and saves the
 * new state.
 */
using UnityEngine;

public class QiaoController : MonoBehaviour
{
    public GameObject qiaoWell, qiaoBad;

    public UI_ItemBullet ui_ItemBullet;

    private SzObstacle obstacle;
    public int needItemID = 29;
    private void Awake()
    {

    }

    public void Init(SzObstacle obstacle)
    {
        this.obstacle = obstacle;

        if (obstacle.ObstacleState == (int)QiaoType.Bad)
        {
            qiaoWell.SetActive(false);
            qiaoBad.SetActive(true);

            // The prompt receives the required item id and this controller.
            ui_ItemBullet.Init(needItemID, this);
        }
        else
        {
            qiaoWell.SetActive(true);
            qiaoBad.SetActive(false);
            ui_ItemBullet.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Needs Init to have run first, because it writes to the stored obstacle and saves it through
    /// DataObstacle.UpdateType.
    /// </summary>
    public void Fix()
    {
        obstacle.ObstacleState = (int)QiaoType.Normal;
        DataObstacle.UpdateType(obstacle);
        ui_ItemBullet.gameObject.SetActive(false);
        qiaoWell.SetActive(true);
        qiaoBad.SetActive(false);
    }
}
