/*
 * Widens the main camera's field of view as the player comes near the GGZRController object
 * currently held as nearest. All instances share one static transform: an instance that is not the
 * held one either takes over when it is closer to the player or returns early, so a farther
 * instance does not change the camera.
 */
using UnityEngine;

public class GGZRController : MonoBehaviour
{
    private Camera camMain;
    /// <summary>
    /// Static, so it is shared by every instance. Each Awake overwrites it, which leaves the last
    /// instance to wake as the initial holder.
    /// </summary>
    private static Transform tranCurrentDis;

    private float dis;
    private float defaultField = 40;
    private float customField = 30;
    private void Awake()
    {
        camMain = Camera.main;

        tranCurrentDis = transform;
    }

    private void LateUpdate()
    {
        dis = Vector3.Distance(PlayerLDController.instance.transform.position, transform.position);

        // Holders are matched by name, not by reference, so two objects with the same name both
        // act as the holder.
        if (!tranCurrentDis.name.Equals(transform.name))
        {
            float disCurrent = Vector3.Distance(PlayerLDController.instance.transform.position, tranCurrentDis.position);

            if (dis < disCurrent)
            {
                tranCurrentDis = transform;
            }
            else
            {
                return;
            }
        }

        if (dis < customField)
        {
            // At distance 25 the view is 40 + (30 - 25) = 45. At distance 5 it would be 65, which
            // clamps to 60. At 30 or more nothing is written, so the field of view keeps its last
            // value.
            camMain.fieldOfView = Mathf.Clamp(defaultField + (customField - dis), defaultField, 60f);
        }
    }
}
