/*
 * Runs a one-off sequence when spawned. It sets Global.isOpenUI and clears Global.isCanRest, hides
 * the treasure buttons, calls EndPlot on the ShenhuaController, and creates an effect UI plus, if
 * absent, the task item UI. It then waits for the task item panel to close, starts the effect's
 * Show, and destroys itself a second later.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Collections;

public class ShenhuaItemController : MonoBehaviour
{
    private void Awake()
    {
        // Awake runs before Start, so the flags are set before any step of the sequence.
        Global.isOpenUI = true;
        Global.isCanRest = false;
    }

    IEnumerator Start()
    {
        UI_TreasureManager.instance.HideButton(true);
        // Requires a ShenhuaController in the scene; FindObjectOfType finds active objects only.
        FindObjectOfType<ShenhuaController>().EndPlot();
        string pathUI = GlobalResourcesPath.GetTreasurePrefabPath("UI");
        UI_ShenhuaEffectManager temp = Instantiate(ResourcesManager.LoadObject(pathUI, "EffectUI"), UI_TreasureManager.instance.transform).GetComponent<UI_ShenhuaEffectManager>();

        if (UI_TaskItemManager.instance == null)
        {
            GameObject taskTalk = Instantiate(ResourcesManager.LoadObject(pathUI, "TaskItemUI"), UI_TreasureManager.instance.transform);
            taskTalk.GetComponent<UI_TaskTalkManager>();

        }
        yield return new WaitForSeconds(1);
        UI_TaskItemManager.instance.Init();
        // Polls every frame until the task item panel is deactivated.
        while (UI_TaskItemManager.instance.gameObject.activeSelf)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);

        // Show runs on UI_TreasureManager, so it is not cut short when this object is destroyed.
        UI_TreasureManager.instance.StartCoroutine(temp.Show());

        // Destroy is delayed by one second.
        Destroy(this.gameObject, 1f);
    }
}
