/*
 * Reloads a word's saved point data through JsonUtil and re-expresses each point relative to this
 * object's transform. It then writes the data back in the same JSON layout into a remake subfolder
 * of StreamingAssets, appending status lines to textResult as it goes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class RemakeManager : MonoBehaviour {

    public InputField textID;
    public Text textResult;
    public Button buttonLoad;

    public GameObject pointRect;

    void Awake() {
        buttonLoad.onClick.AddListener(Load);
    }

    void Load() {
        // int.Parse throws FormatException if the field does not hold an integer.
        int id = int.Parse(textID.text);
        List<int> listBihuaIDS;
        var datas = JsonUtil.GetWordXieData(id, out listBihuaIDS);

        textResult.text = "开始读取[" + id + "]\r\n";
        textResult.text += "转换中...\r\n";
        for (int i = 0; i < datas.Count; i++) {
            for (int j = 0; j < datas[i].Count; j++) {
                // Each point is converted by placing a new pointRect child at it in world space
                // and reading its localPosition; with this object at (100, 50), unit scale and no
                // rotation, (130, 80) becomes (30, 30). The created children stay in the scene.
                var rect = Instantiate(pointRect, transform).GetComponent<RectTransform>();
                rect.position = datas[i][j];
                datas[i][j] = rect.transform.localPosition;
            }
        }


        textResult.text += "开始保存[" + id + "]\r\n";

        string json = string.Empty;

        json += ("[") + ("\r\n");

        int index = 0;
        for (int i = 0; i < datas.Count; i++) {
            json += "{" + "\r\n" + "\"xie\"" + ":[" + "\r\n";
            for (int j = 0; j < datas[i].Count; j++) {
                json += "{" + "\r\n" + "\"x\"" + ":" + "\"" + ((int)datas[i][j].x).ToString() + "\"" + ",\r\n" + "\"y\"" + ":" + "\"" + ((int)datas[i][j].y).ToString() + "\"" + "\r\n}";
                if (j + 1 == datas[i].Count) {
                    json += ("\r\n");
                }
                else {
                    json += ",\r\n";
                }
            }

            // listBihuaIDS needs at least as many items as datas has entries.
            json += "]," + "\r\n" + "\"bh\"" + ":" + "\"" + listBihuaIDS[index++].ToString() + "\"" + "\r\n}";

            if (index == datas.Count) {
                json += "\r\n";
            }
            else {
                json += ",\r\n";
            }
        }

        json += ("]");

        // StreamWriter throws DirectoryNotFoundException if the remake folder does not exist.
        StreamWriter sw = new StreamWriter(Application.streamingAssetsPath + "/remake/" + id + ".json", false, Encoding.UTF8); //写文件
        sw.Write(json);
        sw.Close();
        sw.Dispose();

        textResult.text += "转换结束";
    }
}
