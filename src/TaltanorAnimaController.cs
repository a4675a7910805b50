/*
 * Bridges the companion's Animator to TaltanorMainController, acting on that controller's current
 * animation name. AIOn and AIOverBegin lock clicks and step advance while playing that animation's
 * clip or its "End" clip. AIOnOver unlocks them, sets the "ing" bool on both animators and plays a
 * random clip from the animation's "Wait" folder. AIOver hands cleanup to AnimaEnd.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;

public class TaltanorAnimaController : MonoBehaviour 
{
    //动画状态器
    private Animator anima;
    
    private void Awake()
    {
        anima = GetComponent<Animator>();
    }

    //开始说话
    void AIOn()
    {
        TaltanorMainController.instance.isCanNext = false;
        TaltanorMainController.instance.isCanClick = false;
        AudioManager.Play(Global.TaltanorAIFolder, TaltanorMainController.instance.currentAnimaName);
    }
    //开始说话结束
    void AIOnOver()
    {
        TaltanorMainController.instance.isCanNext = true;
        TaltanorMainController.instance.isCanClick = true;
        anima.SetBool(TaltanorMainController.instance.currentAnimaName + "ing", true);
        if (TaltanorMainController.instance.currentAnimalController != null) TaltanorMainController.instance.currentAnimalController.SetBool(TaltanorMainController.instance.currentAnimaName + "ing", true);
        List<AudioClip> list = ResourcesManager.GetAudioList(Global.TaltanorAIFolder + "/" + TaltanorMainController.instance.currentAnimaName + "Wait");
        // A missing or empty Wait list plays nothing; otherwise one clip is picked uniformly.
        if (list != null && list.Count > 0) AudioManager.PlayConflict(list[UnityEngine.Random.Range(0, list.Count)], false);
    }

    //结束说话结束
    void AIOverBegin()
    {
        AudioManager.Play(Global.TaltanorAIFolder, TaltanorMainController.instance.currentAnimaName + "End");
        TaltanorMainController.instance.isCanNext = false;
        TaltanorMainController.instance.isCanClick = false;
    }
    
    //结束说话
    void AIOver()
    {
        TaltanorMainController.instance.AnimaEnd();
    }

}
