/*
 * Recycles GameObjects through a dictionary of inactive instances keyed by name. GetPool either
 * takes the first stored instance under the prefab name plus "(Clone)" or instantiates a new one.
 * It then activates the object and its direct children and moves it to the given position.
 * IntoPool deactivates an object and files it under its own name. The static instance is set in
 * Start, so it is null before then.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour {

    public static GameObjectPool instance;
    Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();
    void Start()
    {
        instance = this;
    }
    //取出来
    public GameObject GetPool(GameObject go, Vector3 position)
    {
        // Instantiate names copies with this suffix, so the key matches the name IntoPool later
        // reads from the object.
        string name = go.name + "(Clone)";
        GameObject result;
        //查字典 是否有物体 并且数量大于0
        if (pool.ContainsKey(name) && pool[name].Count > 0)
        {
            result = pool[name][0];
            pool[name].RemoveAt(0);
        }
        //查字典 是否有物体 但是数量小于等于0
        else if (pool.ContainsKey(name) && pool[name].Count <= 0)
        {
            result = GameObject.Instantiate(go, position, Quaternion.identity);
        }
        //没有物体 创建一个物体
        else
        {
            result = GameObject.Instantiate(go, position, Quaternion.identity);
            //list 初始化
            pool.Add(name, new List<GameObject>());
        }
        result.SetActive(true);
        // Only direct children are reactivated; deeper descendants keep their current active
        // state.
        foreach (Transform item in result.transform)
        {
            item.gameObject.SetActive(true);
        }
        result.transform.position = position;
        return result;

    }
    //放进物体池
    public void IntoPool(GameObject go)
    {
        //获取名字
        string name = go.name;
        //添加到字典
        pool[name].Add(go);
        //隐藏
        go.SetActive(false);
    }
}
