/*
 * Grows a bomb's range marker while pulsing the bomb, then blackens every renderer under the
 * objects inside its trigger, slows time briefly, restores the materials and destroys itself. The
 * trigger callbacks add and remove objects in dicEnterObj while the coroutine started in Start is
 * running, so only the objects still inside when the growth loop ends are blackened. dicTempMesh
 * pairs each changed renderer with its previous material so the final loop can undo the swap.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BombController : MonoBehaviour
{
    /// <summary>
    /// 爆炸声
    /// </summary>

    public AudioClip clipExplosion;

    public GameObject bombChild;

    public Transform transBombRangeRealy;

    public Transform transBomb;

    public Material materialBlack;

    public float speed = 0.5f;

    public float bigSpeed = 2f;

    /// <summary>
    /// Upper end of the bomb's pulse; the bomb swings between Vector3.one and this scale.
    /// </summary>
    private Vector3 bigVec = new Vector3(1.3f, 1.3f, 1.3f);

    /// <summary>
    /// 只有这些对象需要进行渲染处理
    /// </summary>
    private Dictionary<string, GameObject> dicEnterObj;

    /// <summary>
    /// 记录旧材质
    /// </summary>
    private Dictionary<string, tempMaterial> dicTempMesh;

    private MeshRenderer[] arrayTempMesh;
    private SkinnedMeshRenderer[] arrayTempSkinnedMesh;

    /// <summary>
    /// True while the bomb is shrinking back toward Vector3.one, false while it grows toward
    /// bigVec.
    /// </summary>
    private bool isBig = false;

    void Start()
    {
        dicEnterObj = new Dictionary<string, GameObject>();
        dicTempMesh = new Dictionary<string, tempMaterial>();
        StartCoroutine(WaitBoom());
    }

    IEnumerator WaitBoom()
    {
        bombChild.SetActive(true);
        // The marker starts thin in x and z but at full height, so only its footprint grows.
        transBombRangeRealy.localScale = new Vector3(0.1f, 1f, 0.1f);

        yield return new WaitForSeconds(1f);

        // MoveTowards limits the whole vector's step, and only x and z change, so x grows by speed
        // divided by the square root of two per second. With speed 0.5, going from 0.1 to 0.98
        // takes about 2.5 seconds of scaled time.
        while (transBombRangeRealy.localScale.x < 0.98f)
        {
            if (isBig)
            {
                transBomb.localScale = Vector3.MoveTowards(transBomb.localScale, Vector3.one, bigSpeed * Time.deltaTime);
                // The flag flips once x is within 0.02 of the target, which reverses the pulse.
                // With bigSpeed 2, each half pulse takes about 0.26 seconds.
                if (transBomb.localScale.x < Vector3.one.x + 0.02f)
                {
                    isBig = false;
                }
            }
            else
            {
                transBomb.localScale = Vector3.MoveTowards(transBomb.localScale, bigVec, bigSpeed * Time.deltaTime);
                if (transBomb.localScale.x > bigVec.x - 0.02f)
                {
                    isBig = true;
                }
            }
            transBombRangeRealy.localScale = Vector3.MoveTowards(transBombRangeRealy.localScale, Vector3.one, speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        // The loop stops just short of 1, so the final scale is set exactly.
        transBombRangeRealy.localScale = Vector3.one;


        //tag 为 Terrain 的对象不绘制
        foreach (KeyValuePair<string, GameObject> item in dicEnterObj)
        {
            arrayTempMesh = item.Value.GetComponentsInChildren<MeshRenderer>();
            if (arrayTempMesh != null && arrayTempMesh.Length > 0)
            {
                for (int i = 0; i < arrayTempMesh.Length; i++)
                {
                    // A renderer reached through two entered objects is already keyed by its new
                    // name and is skipped, which keeps its first saved material.
                    if (dicTempMesh.ContainsKey(arrayTempMesh[i].name))
                    {
                        continue;
                    }
                    // Renaming the renderer's object to a fresh GUID gives it a unique dictionary
                    // key. The GUID name stays after the material is restored.
                    arrayTempMesh[i].name = System.Guid.NewGuid().ToString();
                    tempMaterial temp = new tempMaterial(arrayTempMesh[i], arrayTempMesh[i].material);
                    dicTempMesh.Add(arrayTempMesh[i].name, temp);
                    arrayTempMesh[i].material = materialBlack;
                }
            }

            arrayTempSkinnedMesh = item.Value.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (arrayTempSkinnedMesh != null && arrayTempSkinnedMesh.Length > 0)
            {
                for (int i = 0; i < arrayTempSkinnedMesh.Length; i++)
                {
                    if (dicTempMesh.ContainsKey(arrayTempSkinnedMesh[i].name))
                    {
                        continue;
                    }
                    arrayTempSkinnedMesh[i].name = System.Guid.NewGuid().ToString();
                    tempMaterial temp = new tempMaterial(arrayTempSkinnedMesh[i], arrayTempSkinnedMesh[i].material);
                    dicTempMesh.Add(arrayTempSkinnedMesh[i].name, temp);
                    arrayTempSkinnedMesh[i].material = materialBlack;
                }
            }
        }

        bombChild.SetActive(false);
        PlayerLDController.instance.isBoom = true;
        AudioManager.Play(clipExplosion);
        // WaitForSeconds uses scaled time, so at 0.1 each of the two 0.1 second waits lasts about
        // one real second.
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(0.1f);
        PlayerLDController.instance.isBoom = false;
        yield return new WaitForSeconds(0.1f);
        foreach (KeyValuePair<string, tempMaterial> item in dicTempMesh)
        {
            item.Value.render.material = item.Value.texture;
        }
        Time.timeScale = 1;

        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        // Objects are keyed by collider name, so a second object with the same name is ignored.
        // Terrain-tagged objects and any object named "diban" in any letter case never get
        // blackened.
        if (dicEnterObj.ContainsKey(other.name) || other.tag.Equals("Terrain") || other.name.ToLower().Equals("diban"))
        {
            return;
        }
        dicEnterObj.Add(other.name, other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        if (dicEnterObj.ContainsKey(other.name))
        {
            dicEnterObj.Remove(other.name);
        }
    }

    private class tempMaterial
    {
        public Renderer render;
        public Material texture;
        public tempMaterial(Renderer render, Material texture)
        {
            this.render = render;
            this.texture = texture;
        }
    }
}
