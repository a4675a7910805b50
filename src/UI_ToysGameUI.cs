/*
 * Base for toy game panels: a toysType plus an abstract Init.
 */
using UnityEngine;

public abstract class UI_ToysGameUI : MonoBehaviour
{
    //初始化玩具
    public abstract void Init();
    //当前玩具的类型
    public ToysType toysType;
}
