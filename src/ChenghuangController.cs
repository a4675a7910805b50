/*
 * Chenghuang variant of AnimalController. meshShangkou is shown in state 1, hidden in state 0 and
 * switched to materialFine in state 2. State 2 also enables the NavMeshAgent and appends the
 * animal to the follow chain, and state 3 hides the object.
 */
using UnityEngine;

public class ChenghuangController : AnimalController
{

    public MeshRenderer meshShangkou;

    public Material materialFine;

    public override void Init(SzUserAnimal animal, bool isNew)
    {
        this.animal = animal;
        ui_ItemBullet = GetComponentInChildren<UI_ItemBullet>();
        ui_ItemBullet.gameObject.SetActive(false);

        transform.localScale = sizeVec;

        if (animal.AnimalState == 1)
        {
            meshShangkou.gameObject.SetActive(true);

            ui_ItemBullet.Init(needItemID, null,this);
            // anima is fetched here in case Init runs before Awake has set it.
            if (anima == null)
                anima = GetComponent<Animator>();
            anima.SetBool("isHurt", true);


            ui_ItemBullet.gameObject.SetActive(true);
        }
        else if (animal.AnimalState == 0)
        {
            meshShangkou.gameObject.SetActive(false);
        }
        else if (animal.AnimalState == 2)
        {
            meshShangkou.material = materialFine;
            meshShangkou.gameObject.SetActive(true);

            agent.enabled = true;

            target = TreasureManager.instance.listFollowTargets[TreasureManager.instance.listFollowTargets.Count - 1];
            TreasureManager.instance.listFollowTargets.Add(this.transform);
        }
        else if (animal.AnimalState == 3)
        {
            this.gameObject.SetActive(false);
        }
    }

    protected override void HurtObjChange()
    {
        meshShangkou.gameObject.SetActive(true);
    }

    /// <summary>
    /// Healing swaps in materialFine and keeps meshShangkou shown, matching Init's state 2 look.
    /// </summary>
    protected override void StateChange()
    {
        meshShangkou.material = materialFine;
        meshShangkou.gameObject.SetActive(true);
    }


}
