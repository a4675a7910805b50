/*
 * Plays a frame-by-frame writing animation on this Button's Image, then builds the interactive
 * stroke set for UI_WordCardWrite. Init stores the word data and enables Update, which loads one
 * numbered frame per tick. After the last frame, CreateBihua instantiates the stroke prefab beside
 * this object, fills and resets the statics that UI_WordCardWrite reads, and turns on the guidance
 * hand. ImageInit undoes this by destroying the stroke set, disabling hints and restoring the
 * first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挂载在文字卡的Button上 书写传奇动画
/// </summary>
public class UI_WordCardWriteAuto : MonoBehaviour
{
    //自动书写对象
    private WordWrite wordWrite;
    private WordBihua wordBihua;
    //加载对象
    private GameObject writeObj;
    private bool isStart;
    /// <summary>
    /// Frames are numbered from 1, and Update loads frame index and then increments it. With
    /// wordWrite.auto at 3 it shows A1, A2 and A3, and on the fourth tick it builds the strokes
    /// instead.
    /// </summary>
    private int index = 1;
    private float _time = 0f;
    private float _timeInterval = 0.1f;
    private Image  image_Auto;
    private Sprite sprite_Default;
    [HideInInspector]
    public UI_GuidanceHand hand;

    void Awake()
    {
        image_Auto = GetComponent<Image>();
        sprite_Default = image_Auto.sprite;
        if (hand == null)
        {
            hand = FindObjectOfType<UI_GuidanceHand>();
        }
    }

    public void ImageInit()
    {
        if (writeObj!=null)
        {
            Destroy(writeObj);
        }
        writeObj = null;
        hand.isCanHint = false;
        enabled = false;
        image_Auto.sprite = sprite_Default;
    }

    public void Init(WordWrite wordWrite,WordBihua wordBihua)
    {
        index = 1;
        _time = 0f;
        isStart = false;
        this.wordWrite = wordWrite;
        this.wordBihua = wordBihua;
        isStart = true;
        enabled = true;
    }

    void Update () {
        if (!isStart)
        {
            return;
        }
        // Resetting to 0 instead of subtracting the interval means each frame stays up for at
        // least 0.1 s plus one rendered frame.
        _time += Time.deltaTime;
        if (_time > _timeInterval)
        {
            _time = 0;
            if (index > wordWrite.auto)
            {
                isStart = false;
                enabled = false;
                CreateBihua();
                return;
            }
            string path = GlobalResourcesPath.GetWordSpritetPath(wordWrite.wordid, Global.WordWriteAutoFolder);
            image_Auto.sprite = ResourcesManager.LoadSprite(path, wordWrite.wordid.ToString() + "A" + index);
            index++;
        }
    }

    void CreateBihua()
    {
        string path = GlobalResourcesPath.GetCommonBihuaPrefabPath();
        GameObject obj = ResourcesManager.LoadObject(path, wordBihua.id.ToString());

        writeObj = Instantiate(obj, transform.parent);

        // Every child of the prefab becomes a stroke. At least one child is needed, because the
        // first one is shown below.
        UI_WordCardWrite.writeArrays = new GameObject[writeObj.transform.childCount];
        UI_WordCardWrite.writeIndex = 0;
        //将书写动画下移或左移
        for (int i = 0; i < UI_WordCardWrite.writeArrays.Length; i++)
        {
            UI_WordCardWrite.writeArrays[i] = writeObj.transform.GetChild(i).gameObject;
            UI_WordCardWrite.writeArrays[i].transform.localPosition = new Vector3(UI_WordCardWrite.writeArrays[i].transform.localPosition.x + wordWrite.offsetx, UI_WordCardWrite.writeArrays[i].transform.localPosition.y + wordWrite.offsety);
            UI_WordCardWrite.writeArrays[i].SetActive(false);
        }
        UI_WordCardWrite.writeArrays[0].SetActive(true);
        AudioManager.Play(Global.GlobalFolder, Global.ThreeWriteSound);

        writeObj.SetActive(true);
        hand.isCanHint = true;
        hand.ViewHand();
    }

}
