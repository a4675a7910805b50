/*
 * Records point paths over a word's background image, one index at a time, and writes them with a
 * dropdown id for each index to a JSON file. The first Next press parses the word id and bihua
 * count and loads the sprite. Each later press runs PointSave, which moves the placed markers into
 * dicInfos under the current index. Bihua and Next switch each other's enabled state, so each
 * index gets exactly one dropdown choice. Save is enabled once index reaches bihuaNum minus one.
 * View and Update animate handView along the markers, and Create and Close add and remove them.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MakeManager : MonoBehaviour {
    public GameObject Point;
    public Toggle toggleIsHidePoint;

    public Button buttonView;
    public Button buttonNextBihua;
    public Button buttonSave;

    public Image imageBihua;
    public InputField textWordID;
    public InputField textBihuaNum;

    public Dropdown dropdownBihua;
    public Button buttonBihua;

    public Transform handView;
    private List<Transform> listPoints;

    /// <summary>
    /// Marker local positions saved per index; Dictionary.Add throws if the same index is saved
    /// twice, so each index passes through PointSave once per word.
    /// </summary>
    private Dictionary<int, List<Vector2>> dicInfos;
    private bool isViewing = false;
    private Word word;
    /// <summary>
    /// -1 means no word is loaded; Next sets it to 0 on load and increments it after each
    /// PointSave, and Save resets it to -1.
    /// </summary>
    public int index = -1;
    /// <summary>
    /// Distance handView moves per frame in Update; there is no time scaling, so the animation
    /// speed follows the frame rate.
    /// </summary>
    private int speed = 1;
    private string path;
    /// <summary>
    /// Dropdown choices in the order Bihua was pressed; Save pairs the i-th dicInfos entry with the
    /// i-th item here.
    /// </summary>
    List<int> listBihuaID;
    private int bihuaNum;
    private int viewIndex;

    void Awake() {
        buttonView.onClick.AddListener(View);
        buttonNextBihua.onClick.AddListener(Next);
        buttonSave.onClick.AddListener(Save);
        buttonSave.enabled = false;

        buttonBihua.onClick.AddListener(Bihua);

        listPoints = new List<Transform>();
        dicInfos = new Dictionary<int, List<Vector2>>();
        listBihuaID = new List<int>();

        var list = ServiceWordBihua.GetWordBihua();
        List<Dropdown.OptionData> optionDataList = new List<Dropdown.OptionData>();
        for (int i = 0; i < list.Count; i++) {
            Dropdown.OptionData optionData = new Dropdown.OptionData(list[i].name);
            optionDataList.Add(optionData);
        }

        dropdownBihua.options = optionDataList;
    }

    void Bihua() {
        // Stores the option position plus one, so the first option is stored as 1.
        listBihuaID.Add(dropdownBihua.value + 1);
        buttonBihua.enabled = false;

        // On the last index Save is already enabled, so Next stays disabled and only Save can
        // finish the word.
        if (!buttonSave.enabled) {
            buttonNextBihua.enabled = true;
        }
    }

    void View() {
        isViewing = true;
        viewIndex = 0;
        // The toggle shows or hides the markers for the preview; the next mouse press in Update
        // shows them all again.
        for (int i = 0; i < listPoints.Count; i++) {
            listPoints[i].gameObject.SetActive(!toggleIsHidePoint.isOn);
        }

        handView.gameObject.SetActive(true);
        if (listPoints.Count > 0) {
            handView.position = listPoints[0].transform.position;
        }
    }

    void Next() {
        buttonBihua.enabled = true;
        buttonNextBihua.enabled = false;
        if (index == -1) {
            // int.Parse throws FormatException on non-numeric text, so both fields must hold
            // integers before the first press.
            var id = int.Parse(textWordID.text);
            bihuaNum = int.Parse(textBihuaNum.text);
            word = ServiceWord.GetWordByID(id);
            path = GlobalResourcesPath.GetWordSpritetPath(word.id, Global.WordWriteBackgroundFolder);
            index++;
            imageBihua.sprite = ResourcesManager.LoadSprite(path, id + "D");

            // With bihuaNum 1 the single index 0 is also the last, so Save is enabled right away.
            if (index + 1 == bihuaNum) {
                buttonSave.enabled = true;
            }
            return;
        }
        PointSave();
        index++;

        // Example with bihuaNum 3: later presses move index to 1 and then 2, and at 2 the test
        // 2+1==3 enables Save.
        if (index + 1 == bihuaNum) {
            buttonSave.enabled = true;
        }
    }

    void PointSave() {
        List<Vector2> listPos = new List<Vector2>();
        for (int i = 0; i < listPoints.Count; i++) {
            // Local positions are relative to imageBihua, the markers' parent, so the saved values
            // do not depend on where the image sits on screen.
            listPos.Add(listPoints[i].transform.localPosition);
        }

        dicInfos.Add(index, listPos);

        while (listPoints.Count > 0) {
            var obj = listPoints[0].gameObject;
            listPoints.Remove(listPoints[0]);
            Destroy(obj);
        }

        listPoints.Clear();
    }

    void Save() {
        // Returns while the dropdown choice for the current index is still missing, keeping
        // listBihuaID and dicInfos the same length.
        if (buttonBihua.enabled) {
            return;
        }

        // Stores the markers of the last index, which no Next press has saved.
        PointSave();

        string json = string.Empty;
        json += ("[") + ("\r\n");

        int i = 0;
        foreach (var item in dicInfos) {
            json += "{" + "\r\n" + "\"xie\"" + ":[" + "\r\n";
            for (int j = 0; j < item.Value.Count; j++) {
                // Coordinates are cast to int, truncating toward zero, and written as quoted
                // strings; a local position of (12.7, -3.4) becomes "x":"12" and "y":"-3".
                json += "{" + "\r\n" + "\"x\"" + ":" + "\"" + ((int)item.Value[j].x).ToString() + "\"" + ",\r\n" + "\"y\"" + ":" + "\"" + ((int)item.Value[j].y).ToString() + "\"" + "\r\n}";
                if (j + 1 == item.Value.Count) {
                    json += ("\r\n");
                }
                else {
                    json += ",\r\n";
                }
            }

            // i advances once per entry and also drives the comma test below, so no comma follows
            // the last entry.
            json += "]," + "\r\n" + "\"bh\"" + ":" + "\"" + listBihuaID[i++].ToString() + "\"" + "\r\n}";

            if (i == dicInfos.Count) {
                json += "\r\n";
            }
            else {
                json += ",\r\n";
            }
        }

        json += ("]");

        // Overwrites any existing file named after the word id in the StreamingAssets folder.
        StreamWriter sw = new StreamWriter(Application.streamingAssetsPath + "/" + word.id + ".json", false, Encoding.UTF8); //写文件
        sw.Write(json);
        sw.Close();
        sw.Dispose();

        // Resetting index to -1 makes the next Next press parse a new word id.
        listBihuaID.Clear();
        dicInfos.Clear();
        index = -1;
        buttonSave.enabled = false;
        buttonNextBihua.enabled = true;
    }

    void Update() {
        if (isViewing && listPoints.Count > 0) {
            // The Vector2 conversion drops z, so the assigned position has a z of 0.
            handView.position = Vector2.MoveTowards(handView.position, listPoints[viewIndex].position, speed);
            // Within 1 unit the hand targets the next marker; after the last one it jumps back to
            // the first and the loop repeats.
            if (Vector2.Distance(handView.position, listPoints[viewIndex].position) < 1.0f) {
                viewIndex++;

                if (viewIndex == listPoints.Count) {
                    viewIndex = 0;
                    handView.position = listPoints[0].transform.position;
                }
            }
        }

        // Any left mouse press ends a preview and restores all markers.
        if (Input.GetMouseButtonDown(0)) {
            if (isViewing) {
                for (int i = 0; i < listPoints.Count; i++) {
                    listPoints[i].gameObject.SetActive(true);
                }
                isViewing = false;
                handView.gameObject.SetActive(false);
            }
        }
    }

    //新建点
    public void Create() {
        // The new marker is parented under imageBihua, and its world position is set to the
        // mouse's screen-pixel coordinates.
        var obj = Instantiate(Point, imageBihua.transform);
        obj.transform.position = Input.mousePosition;
        listPoints.Add(obj.transform);
    }

    //删除点
    public void Close(GameObject obj) {
        // Only a tracked marker is destroyed; an object not in listPoints is left alone.
        for (int i = 0; i < listPoints.Count; i++) {
            if (listPoints[i].gameObject == obj) {
                listPoints.Remove(obj.transform);
                Destroy(obj);
                return;
            }
        }
    }
}
