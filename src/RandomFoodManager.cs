/*
 * For each child of this object, with a 4 in 10 chance, spawns a random Food item prefab under
 * that child. It then replaces the prefab's RewardItemController with a RandomFoodController
 * initialised with the item id.
 */
using System.Collections.Generic;

using UnityEngine;

public class RandomFoodManager : MonoBehaviour
{
    private void Awake()
    {
        int num = 0;
        List<SzProps> listAll = DataItem.GetItemsByTypeID(ItemType.Food);

        string pathItem = GlobalResourcesPath.GetCommonPrefabPath("Item");
        for (int i = 0; i < transform.childCount; i++)
        {
            // Range(0, 10) on ints gives 0 to 9, so only 6, 7, 8 and 9 pass, four values in ten.
            num = Random.Range(0, 10);
            if (num > 5)
            {
                // num is reused to hold the chosen item id.
                num = listAll[Random.Range(0, listAll.Count)].id;

                // Prefabs are loaded by the id followed by "Item".
                GameObject obj = Instantiate(ResourcesManager.LoadObject(pathItem, num.ToString() + "Item"), transform.GetChild(i));
                Destroy(obj.GetComponent<RewardItemController>());
                obj.AddComponent<RandomFoodController>().Init(num);
            }
        }
    }
}
