/*
 * Spins the toy about its local up axis at speed degrees per second; its OpenUI override shows the
 * draw-line game.
 */
using UnityEngine;
using UnityEngine.AI;

public class DrawLineController : ToysController
{
    public float speed = 20;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * speed * Time.deltaTime);
    }

    protected override void OpenUI()
    {
        UI_TreasureManager.instance.ShowToysGameUI(this, ToysType.DrawLine);
    }
}
