/*
 * Spins around its local up axis at speed degrees per second (20 takes 18 seconds per turn) and
 * opens the whack-a-mole UI when clicked.
 */
using UnityEngine;

public class WhacAMoleController : ToysController
{
    public float speed = 20;

    private void Update()
    {
        transform.Rotate(Vector3.up * speed * Time.deltaTime);
    }

    protected override void OpenUI()
    {
        UI_TreasureManager.instance.ShowToysGameUI(this, ToysType.WhacAMole);
    }

}
