/*
 * Registers this object in the player's listZuoqi. Each frame it shows its child bubble, turned
 * toward the main camera, while CheckItem(42) holds and the player is within Global.UseDis;
 * otherwise the bubble is hidden.
 */
using UnityEngine;

public class RideController : MonoBehaviour
{
    private RideBubbleController rideBubble;

    private Transform cam;

    private void Awake()
    {
        // GetComponentInChildren skips inactive children by default, so the bubble must be active
        // when Awake runs.
        rideBubble = GetComponentInChildren<RideBubbleController>();
    }

    void Start()
    {
        PlayerLDController.instance.listZuoqi.Add(transform);

        cam = Camera.main.transform;

    }
    private void Update()
    {
        // Does nothing until the use-item manager exists.
        if (UI_UseItemManager.instance == null)
        {
            return;
        }

        if (UI_UseItemManager.instance.CheckItem(42) && Vector3.Distance(transform.position, PlayerLDController.instance.transform.position) < Global.UseDis)
        {
            rideBubble.gameObject.SetActive(true);

            // Points the bubble's forward axis at the camera.
            rideBubble.transform.LookAt(cam);
        }
        else
        {
            rideBubble.gameObject.SetActive(false);
        }
    }
}
