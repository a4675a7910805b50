/*
 * On start, turns the item toward the LD player on the horizontal plane, then tilts it 20 degrees
 * about its local x axis.
 */
using UnityEngine;

public class NPCTaskItemController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        transform.LookAt(new Vector3(PlayerLDController.instance.transform.position.x, transform.position.y, PlayerLDController.instance.transform.position.z));
        transform.Rotate(Vector3.right * 20f);
    }
}
