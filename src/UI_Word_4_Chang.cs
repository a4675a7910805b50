/*
 * Plays the word's song animation and then closes the word flow. StartSong instantiates the
 * animation prefab, starts two audio clips and fills the text row. Update waits out the clip
 * length, destroys the instance, and on the next frame runs one completion branch, chosen by
 * isReview, that records the word with the services and closes the UI. endIndex is 0 while
 * waiting, 1 when that branch is due and 2 when it has run; Close undoes an unfinished run.
 */
using UnityEngine;

using UnityEngine.UI;



public class UI_Word_4_Chang : MonoBehaviour {



    //屏幕大小

    Canvas canvas;



    /// <summary>

    /// 发音词语

    /// </summary>

    public UI_WordPinyin[] songTextArray;



    /// <summary>

    /// 当前词的数据

    /// </summary>

    WordSong wordSong;



    //词语发音播放动画

    [HideInInspector]

    public Animation songAnimation;



    //开始播放动画

    bool isStartAnima;



    //是否为复习界面

    bool isReview;



    //词语是否出现

    bool isAnimaAction;





    //动画播放结束后的index

    int endIndex;



    //动画时长

    float _timeAnima;



    private void Awake()

    {

        // The text slots are the children of child 0, which is also the row that gets shown and
        // hidden.
        songTextArray = new UI_WordPinyin[transform.GetChild(0).childCount];

        for (int i = 0; i < transform.GetChild(0).childCount; i++)

        {

            songTextArray[i] = transform.GetChild(0).GetChild(i).GetComponent<UI_WordPinyin>();

        }

    }

    /// <summary>

    /// 动画播放后关闭

    /// </summary>

    public void Close()

    {

        // Only an animation that is still running is hidden and destroyed here; Update destroys it
        // itself when it finishes.
        if (isAnimaAction && songAnimation != null)

        {

            songAnimation.gameObject.SetActive(false);



            Destroy(songAnimation.gameObject);



            transform.GetChild(0).gameObject.SetActive(false);

        }



        isStartAnima = false;

        isAnimaAction = false;

        _timeAnima = 0;

        endIndex = 0;



        canvas.renderMode = RenderMode.ScreenSpaceOverlay;



        songTextArray[0].transform.parent.gameObject.SetActive(false);



        AudioManager.StopAudio(false, false, false, true);



    }

    /// <summary>

    /// 词的相关文件数据初始化

    /// </summary>

    /// <param name="wordSong"></param>

    /// <param name="isReview"></param>

    public void Init(WordSong wordSong, bool isReview, Canvas canvas)

    {

        this.wordSong = wordSong;

        this.canvas = canvas;



        isStartAnima = false;

        isAnimaAction = false;

        _timeAnima = 0;

        endIndex = 0;



        transform.GetChild(0).gameObject.SetActive(false);



        this.isReview = isReview;

    }



    /// <summary>

    /// 开始播放动画

    /// </summary>

    public void StartSong()

    {

        this.gameObject.SetActive(true);

        // The canvas uses ScreenSpaceCamera while the animation plays and goes back to
        // ScreenSpaceOverlay when a branch completes or Close runs.
        canvas.renderMode = RenderMode.ScreenSpaceCamera;



        var animaObj = Instantiate(ResourcesManager.LoadObject(GlobalResourcesPath.GetWordObjectPath(wordSong.wordid, Global.WordSongAnimaFolder), wordSong.wordid + "Anima"));



        //词语发音

        AudioManager.Play(GlobalResourcesPath.GetWordAudioPath(wordSong.wordid, Global.WordSongAnimaFolder), wordSong.wordid + "SA");

        AudioManager.Play(GlobalResourcesPath.GetWordAudioPath(wordSong.wordid, Global.WordAnimaFolder), wordSong.wordid + "Anima");



        songAnimation = animaObj.GetComponent<Animation>();

        // The Animation component comes from the prefab root, or from its first child when the
        // root has none.
        if (songAnimation == null)

        {

            songAnimation = animaObj.transform.GetChild(0).GetComponent<Animation>();

        }



        isAnimaAction = true;



        //词语的数据

        string pinyin = wordSong.pinyin;

        for (int i = 0; i < songTextArray.Length; i++)

        {

            if (i < wordSong.content.Length)

            {

                var word = wordSong.content.Substring(i, 1);

                songTextArray[i].text_Word.text = word;

                // Each character takes the pinyin up to the next space and drops it, so "xue xi "
                // gives "xue" and then "xi". Every shown character therefore needs a syllable
                // followed by a space.
                var str = pinyin.Substring(0, pinyin.IndexOf(" "));

                songTextArray[i].text_Pinyin.text = str;

                pinyin = pinyin.Substring(pinyin.IndexOf(" ") + 1);



                //文字高亮显示

                if (word.Equals(UI_WordManager.instance.word.word))

                {

                    // Every character equal to the current word is highlighted, not only the first
                    // one.
                    songTextArray[i].text_Pinyin.color = Color.red;

                    songTextArray[i].text_Word.color = Color.red;

                }

                else

                {

                    songTextArray[i].text_Pinyin.color = Color.black;

                    songTextArray[i].text_Word.color = Color.black;

                }



                songTextArray[i].gameObject.SetActive(true);

            }

            else

            {

                songTextArray[i].gameObject.SetActive(false);

            }

        }



        transform.GetChild(0).gameObject.SetActive(true);



        isStartAnima = true;

    }





    private void Update()

    {

        if (isStartAnima)

        {

            _timeAnima += Time.deltaTime;

            // Elapsed time is measured against the clip length; once it passes, the text slots and
            // the instance are removed.
            if (_timeAnima > songAnimation.clip.length)

            {

                for (int i = 0; i < wordSong.content.Length && i < songTextArray.Length; i++)

                {

                    songTextArray[i].gameObject.SetActive(false);

                }



                Destroy(songAnimation.gameObject);



                isAnimaAction = false;

                isStartAnima = false;



                endIndex++;

            }



            return;



        }



        // Nothing happens until the animation has finished.
        if (endIndex == 0)

        {

            return;

        }



        if (isReview)

        {

            if (endIndex == 1)

            {

                transform.GetChild(0).gameObject.SetActive(false);



                canvas.renderMode = RenderMode.ScreenSpaceOverlay;



                // Outside AR, uiBook and wordItem are each handled when set: the word is reviewed
                // with the current time and UI_WordMagicManager is refreshed. In AR the shelf is
                // refreshed instead.
                if (!UI_WordManager.instance.isAR)

                {

                    if (UI_WordManager.instance.uiBook != null)

                    {

                        //关闭福禧UI，显示字词库内容

                        Global.isOpenFuxiUI = false;
                        // The review is saved and rewarded as on the map.
                        UI_WordManager.instance.uiBook.Review(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        ServiceWord.ModifyWordReviewtime(wordSong.wordid);
                        UI_WordMagicManager.instance.Init();

                    }



                    if (UI_WordManager.instance.wordItem != null)

                    {

                        // An empty learntime marks the first completion of this word, which starts
                        // a server sync before the review is saved.
                        if (UI_WordManager.instance.wordItem.word.learntime.Length == 0)

                        {

                            //如果是首次完成字词卡片



                            Debug.Log("字词地图同步");

                            SyncServer.Instance.Init();



                        }

						UI_WordManager.instance.wordItem.Review(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
						ServiceWord.ModifyWordReviewtime (wordSong.wordid);
                        UI_WordMagicManager.instance.Init();


						//调用今日学习接口
						ServiceWord.ModifyWordLearntime (wordSong.wordid);



                        // WordInit is called with the current map index plus one.
                        MapManager.instance.WordInit(MapManager.instance.currentMapIndex + 1);

                    }

                }

                else

                {

                    UI_WordManager.instance.arManager.word = null;

                    UI_BookShelfItem.instance.Init();

                    Global.isOpenFuxiUI = false;

                }



                UI_WordManager.instance.gameObject.SetActive(false);



                // Moving to 2 keeps this branch from running again.
                endIndex++;

            }



        }

        else  //学习卡新开始复习的界面

        {

            if (endIndex == 1)

            {



                transform.GetChild(0).gameObject.SetActive(false);



                //发送服务器的记录

                ServiceWord.ModifyWordLearntime(wordSong.wordid);



                canvas.renderMode = RenderMode.ScreenSpaceOverlay;



                // This path restores the overlay canvas and leaves closing to CloseWordUI instead
                // of deactivating the manager.
                UI_WordManager.instance.CloseWordUI();



                endIndex++;

            }

        }



    }



}
