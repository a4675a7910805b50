/*
 * Huan variant of AnimalController that marks damage through sizeVec: hurting halves its y and
 * healing doubles it. State 2 enables the NavMeshAgent and appends the animal to the follow chain,
 * and state 3 hides the object.
 */
using UnityEngine;

public class HuanController : AnimalController
{

    public override void Init(SzUserAnimal animal, bool isNew)
    {
        this.animal = animal;
        ui_ItemBullet = GetComponentInChildren<UI_ItemBullet>();
        ui_ItemBullet.gameObject.SetActive(false);

        transform.localScale = sizeVec;

        if (animal.AnimalState == 1)
        {
            // Only y is halved; for example (1, 2, 1) becomes (1, 1, 1).
            sizeVec = new Vector3(sizeVec.x, sizeVec.y / 2, sizeVec.z);
            ui_ItemBullet.Init(needItemID, null, this);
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
        // A hurt followed by a heal returns sizeVec to its value: y 2 goes to 1 and back to 2.
        sizeVec = new Vector3(sizeVec.x, sizeVec.y / 2, sizeVec.z);
    }

    protected override void StateChange()
    {
        sizeVec = new Vector3(sizeVec.x, sizeVec.y * 2, sizeVec.z);
    }
}
