/*
 * Qiongqi variant of AnimalController with two objects: objShangkou while hurt and objBengdai once
 * healed, both hidden in state 0. State 2 also enables the NavMeshAgent and appends the animal to
 * the follow chain, and state 3 hides the object.
 */
using UnityEngine;

public class QiongqiController : AnimalController
{
    public GameObject objBengdai;
    public GameObject objShangkou;
    public override void Init(SzUserAnimal animal, bool isNew)
    {
        this.animal = animal;
        ui_ItemBullet = GetComponentInChildren<UI_ItemBullet>();
        ui_ItemBullet.gameObject.SetActive(false);

        transform.localScale = sizeVec;

        // State 1 shows objShangkou, hides objBengdai, sets the item bullet to needItemID and sets
        // isHurt.
        if (animal.AnimalState == 1)
        {
            objShangkou.SetActive(true);
            objBengdai.SetActive(false);
            ui_ItemBullet.Init(needItemID, null, this);
            if (anima == null)
                anima = GetComponent<Animator>();
            anima.SetBool("isHurt", true);


            ui_ItemBullet.gameObject.SetActive(true);
        }
        else if (animal.AnimalState == 0)
        {
            objBengdai.SetActive(false);
            objShangkou.SetActive(false);
        }
        else if (animal.AnimalState == 2)
        {
            objBengdai.SetActive(true);
            objShangkou.SetActive(false);
            agent.enabled = true;

            target = TreasureManager.instance.listFollowTargets[TreasureManager.instance.listFollowTargets.Count - 1];
            TreasureManager.instance.listFollowTargets.Add(this.transform);
        }
        else if (animal.AnimalState == 3)
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// HurtObjChange and StateChange switch the two objects at runtime, matching Init's state 1 and
    /// state 2 looks.
    /// </summary>
    protected override void HurtObjChange()
    {
        objShangkou.SetActive(true);
        objBengdai.SetActive(false);
    }

    protected override void StateChange()
    {
        objShangkou.SetActive(false);
        objBengdai.SetActive(true);
    }
}
