/*
 * Pools click and path-arrow effects by type. Each request reuses the first inactive object of
 * that type, or instantiates a new child when all are busy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enum's name string is used as the pool key.
/// </summary>
public enum TreasureEffectType
{
    //点击时生成绿色特效
    MouseClick,
    //寻路成功生成绿色路线
    TrackArrow,
}

public class TreasureEffectController : MonoBehaviour
{
    public GameObject mouseClickObj;
    public GameObject moveObj;

    //保存的特效的对象池
    private Dictionary<string, List<GameObject>> dic_Effects;

    private void Awake()
    {
        dic_Effects = new Dictionary<string, List<GameObject>>();
    }

    /// <summary>
    /// 点击时绿色的光
    /// </summary>
    /// <param name="treasureEffectType">哪种特效</param>
    /// <param name="pos">特效的位置</param>
    /// <param name="tran">箭头朝向的目标</param>
    public void CreateClickEffect(TreasureEffectType treasureEffectType,Vector3 pos,Transform tran)
    {
        // Creates the list for a type on first request.
        if (!dic_Effects.ContainsKey(treasureEffectType.ToString()))
            dic_Effects.Add(treasureEffectType.ToString(), new List<GameObject>());
        for (int i = 0; i < dic_Effects[treasureEffectType.ToString()].Count; i++)
        {
            // An entry is reusable only after it has deactivated itself, as TrackArrowController
            // does when its fade ends.
            if (!dic_Effects[treasureEffectType.ToString()][i].activeSelf)
            {
                dic_Effects[treasureEffectType.ToString()][i].SetActive(true);
                if (treasureEffectType == TreasureEffectType.TrackArrow)
                {
                    // tran is read only for arrows, so a click effect may be requested with a null
                    // tran.
                    dic_Effects[treasureEffectType.ToString()][i].GetComponent<TrackArrowController>().Init(tran.position);
                }
                dic_Effects[treasureEffectType.ToString()][i].transform.position = pos;
                return;
            }
        }
        // Reached only when every pooled object of this type is active, so the pool grows by one.
        switch (treasureEffectType)
        {
            case TreasureEffectType.MouseClick:
                GameObject clickeffect = Instantiate(mouseClickObj, transform);
                clickeffect.transform.position = pos;
                dic_Effects[treasureEffectType.ToString()].Add(clickeffect);
                break;
            case TreasureEffectType.TrackArrow:
                GameObject moved = Instantiate(moveObj, transform);
                moved.transform.position = pos;
                moved.GetComponent<TrackArrowController>().Init(tran.position);
                dic_Effects[treasureEffectType.ToString()].Add(moved);
                break;
        }
    }
}
