/*
 * Opens the trampoline toy game UI when clicked.
 */
using UnityEngine;

public class TrampolineController : ToysController
{
    protected override void OpenUI()
    {
        UI_TreasureManager.instance.ShowToysGameUI(this, ToysType.Trampoline);
    }
}
