/*
 * Instantiates the animation prefabs numbered 1 to 100 from Global.WordSongAnimaFolder and gathers
 * the material names on their SkinnedMeshRenderers and MeshRenderers. It writes a report to
 * Tongji.txt in StreamingAssets. dicIND keeps each prefab's distinct names, and dic counts names
 * shared across prefabs through tempClass. The two flags choose which sections the report
 * includes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TongjiFile : MonoBehaviour {
    public bool isTongjiChongfu = true;
    public bool isTongjiCaizhi = false;
    void Start () {
       
        GameObject obj;
        Dictionary<string, tempClass> dic = new Dictionary<string, tempClass>();
        SkinnedMeshRenderer[] skins;
        MeshRenderer[] mesh;
        // Per prefab number, the distinct material names; key and value are the same string, so
        // the inner dictionary works as a set.
        Dictionary<int, Dictionary<string, string>> dicIND = new Dictionary<int, Dictionary<string, string>>();
        for (int i = 1; i <= 100; i++) {
            dicIND.Add(i,new Dictionary<string, string>());
            obj = ResourcesManager.GetObject(Global.WordSongAnimaFolder, i + "Anima");
            var instansitateObj = GameObject.Instantiate(obj);
            skins = instansitateObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            // Once a prefab meets a name already in dic, isHas stops further dic updates for that
            // prefab, though dicIND still records every name.
            bool isHas = false;
            for (int j = 0; j < skins.Length; j++) {
                if (!isHas) {
                    if (!dic.ContainsKey(skins[j].material.name)) {
                        dic.Add(skins[j].material.name, new tempClass(i, 0));
                    }
                    else {
                        // Trace: a material first seen in prefab 1 starts at count 0 with ids [1];
                        // if it is the first repeat in prefabs 2 and 3, count goes to 1 and then
                        // 2, and ids become [1,2,3].
                        dic[skins[j].material.name].ListChange(i);
                        isHas = true;
                    }
                }

                if (!dicIND[i].ContainsKey(skins[j].material.name))
                {
                    dicIND[i].Add(skins[j].material.name, skins[j].material.name);
                }

            }
            mesh = instansitateObj.GetComponentsInChildren<MeshRenderer>();
            for (int j = 0; j < mesh.Length; j++) {
                if (!isHas) {
                    if (!dic.ContainsKey(mesh[j].material.name)) {
                        dic.Add(mesh[j].material.name, new tempClass(i, 0));
                    }
                    else {
                        dic[mesh[j].material.name].ListChange(i);
                        isHas = true;
                    }
                }
                if (!dicIND[i].ContainsKey(mesh[j].material.name))
                {
                    dicIND[i].Add(mesh[j].material.name, mesh[j].material.name);
                }
            }

            isHas = false;
        }
        // Opens the report with StreamWriter's default UTF-8 encoding, replacing any earlier file.
        StreamWriter sw = new StreamWriter(Application.streamingAssetsPath + "/Tongji.txt");
        if (isTongjiCaizhi) {
            foreach (var item in dicIND) {
                sw.WriteLine("字[" + item.Key + "]用到的材质球有:\r\n");
                foreach (var sub in dicIND[item.Key]) {
                    sw.WriteLine(sub.Key);
                }
                sw.WriteLine("\r\n");
            }
        }
        if (isTongjiChongfu) {
            foreach (var item in dic) {
                // Only names with a count above 1 are written, which by the trace above takes two
                // repeat hits.
                if (item.Value.count > 1) {

                    sw.WriteLine("材质球：" + item.Key + " 用了[" + item.Value.count + "]次");

                    string tempIDS = string.Empty;
                    for (int i = 0; i < item.Value.listIDS.Count; i++) {
                        tempIDS += item.Value.listIDS[i] + ",";
                    }
                    sw.WriteLine("用过此材质球的有[" + tempIDS + "]");
                }
            }
        }
        sw.Close();
    }
    /// <summary>
    /// count starts at the constructor value and grows by one per ListChange, while listIDS holds
    /// each prefab number once.
    /// </summary>
    class tempClass {
        public tempClass(int id, int count) {
            listIDS.Add(id);
            this.count = count;
        }
        public int count;
        public List<int> listIDS = new List<int>();
        public void ListChange(int id) {
            if (!listIDS.Contains(id)) {
                listIDS.Add(id);
            }
            count++;
        }
    }

}
