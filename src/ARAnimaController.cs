/*
 * On every enable after the first, moves the shared card effect under this object's parent and
 * asks the manager to show the word whose id is that parent's name. On disable, it sets the
 * manager's isLeave flag.
 */
using UnityEngine;

public class ARAnimaController : MonoBehaviour
{
    private static ARAnimaManager manager;

    private int countEnable;
    private int countDisable;

    private void OnEnable()
    {
        // The first enable only sets the counter, so no card is shown at that point.
        if (countEnable == 0)
        {
            countEnable = 1;
            return;
        }
        Show();

    }
    private void OnDisable()
    {
        if (manager == null)
        {
            manager = FindObjectOfType<ARAnimaManager>();
        }
        manager.isLeave = true;
    }

    private void Show()
    {
        if (UI_BookShelfItem.instance.gameObject.activeSelf)
            return;

        if (manager == null)
        {
            manager = FindObjectOfType<ARAnimaManager>();
        }

        manager.isLeave = false;

        manager.cardEffect.transform.SetParent(transform.parent);
        manager.cardEffect.transform.localPosition = Vector3.zero;

        manager.Show(transform.parent.name);
    }
}
