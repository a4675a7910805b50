/*
 * Shows a story name above an object, always facing the main camera and visible only within 10 m
 * of the player. A short tap on the visible bubble plays a story-found sound.
 */
using UnityEngine;

/// <summary>
/// 里迪头顶发光故事表情
/// </summary>
public class StoryBubbletController : MonoBehaviour
{   
    /// <summary>
    /// 透明度表情
    /// </summary>
    [HideInInspector]
    public SpriteRenderer sprite;
    private TextMesh text;
    /// <summary>
    /// 当前的故事
    /// </summary>
    private SzUserStory story;
    /// <summary>
    /// 里迪当前的位置
    /// </summary>
    private Transform cam;
    /// <summary>
    /// 点击位置
    /// </summary>
    private Vector2 clickPos;
    /// <summary>
    /// 抬起时的位置
    /// </summary>
    private Vector2 lastPos;
    private void Awake()
    {
        cam = Camera.main.transform;
        text = GetComponentInChildren<TextMesh>();
    }
    /// <summary>
    /// 更新内容
    /// </summary>
    /// <param name="story"></param>
    public void Init(SzUserStory story)
    {
        // Fetched lazily because the field is hidden from the Inspector and may still be unset
        // when Init runs.
        if (sprite == null)
            sprite = GetComponent<SpriteRenderer>();
        this.story = story;
        // A null story hides the bubble, and Update then returns early, so it stays hidden.
        if (story != null)
        {
            sprite.enabled = true;
            text.text = story.Story.Name;
            text.gameObject.SetActive(true);
        }
        else
        {
            sprite.enabled = false;
            text.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 头顶表情
    /// 一直面向里迪(摄像头)，与里迪坐标大于10米时隐藏(包括特效跟文字)
    /// </summary>
    private void Update()
    {
        if (story == null)
            return;
        // Turns the bubble's forward axis toward the camera every frame.
        transform.LookAt(cam);
        // Measures distance from the player, not the camera, and redoes visibility each frame,
        // overriding what Init set.
        if (Vector3.Distance(transform.position, PlayerLDController.instance.transform.position) < 10.0f)
        {
            sprite.enabled = true;
            text.gameObject.SetActive(true);
        }
        else
        {
            sprite.enabled = false;
            text.gameObject.SetActive(false);
        }
    }

    private void OnMouseDown()
    {
        // A hidden bubble ignores presses, so no stale clickPos is recorded.
        if (!sprite.enabled|| Global.isOpenUI)
            return;
        if (Input.touchCount > 0)
        {
            clickPos = Input.GetTouch(0).position;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
    }
    private void OnMouseUp()
    {
        if (!sprite.enabled || Global.isOpenUI)
            return;
        if (Input.touchCount > 0)
        {
            lastPos = Input.GetTouch(0).position;
        }
        else
        {
            lastPos = Input.mousePosition;
        }
        // Plays only for a tap that moved less than Global.ClickOffset.
        if (Vector2.Distance(clickPos, lastPos) < Global.ClickOffset)
            AudioManager.PlayConflict(ResourcesManager.GetAudio(Global.TaltanorAIFolder, Global.TaltanorStoryFindSound), false);
    }
}
