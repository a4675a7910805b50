/*
 * Spins the toy about its local forward axis at speed degrees per second; its OpenUI override
 * shows the jump-circle game.
 */
using UnityEngine;
using UnityEngine.AI;

public class CircleController : ToysController
{
    public float speed = 20;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * speed * Time.deltaTime);
    }

    protected override void OpenUI()
    {
        UI_TreasureManager.instance.ShowToysGameUI(this, ToysType.JumpCircle);
    }
}
