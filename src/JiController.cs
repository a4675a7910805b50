/*
 * Ji variant of AnimalController. jiaolianObj is hidden by default, shown while hurt in state 1
 * and hidden again on healing. State 2 enables the NavMeshAgent and appends the animal to the
 * follow chain, and state 3 hides the object.
 */
using UnityEngine;

public class JiController : AnimalController
{

    public GameObject jiaolianObj;

    public override void Init(SzUserAnimal animal, bool isNew)
    {
        this.animal = animal;
        ui_ItemBullet = GetComponentInChildren<UI_ItemBullet>();
        ui_ItemBullet.gameObject.SetActive(false);

        // Hiding it first means every state other than 1 starts without it, including state 0,
        // which has no branch.
        jiaolianObj.gameObject.SetActive(false);

        transform.localScale = sizeVec;

        if (animal.AnimalState == 1)
        {
            jiaolianObj.gameObject.SetActive(true);

            ui_ItemBullet.Init(needItemID, null, this);
            // anima is fetched here in case Init runs before Awake has set it.
            if (anima == null)
                anima = GetComponent<Animator>();
            anima.SetBool("isHurt", true);


            ui_ItemBullet.gameObject.SetActive(true);
        }
        else if (animal.AnimalState == 2)
        {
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
        jiaolianObj.gameObject.SetActive(true);
    }

    protected override void StateChange()
    {
        jiaolianObj.gameObject.SetActive(false);
    }
}
