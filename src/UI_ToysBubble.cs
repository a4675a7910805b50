/*
 * Launched by the manager, a bubble eases from the cannon to its target, then becomes clickable,
 * grows to full size and bobs. It calls the manager when it arrives (BeginThink), when clicked
 * (removal, then Effect) and when the dragon reaches it (Eat or Hurt).
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ToysBubble : MonoBehaviour
{
    public AudioClip clipBubbleBig;

    /// <summary>
    /// Set per instance. The dragon's contact hurts instead of scoring, and the sprite is left
    /// unchanged.
    /// </summary>
    public bool isBadBubble;
    [HideInInspector]
    public bool isBeginFollow;

    public Sprite spriteJiangbei;
    Sprite spriteStar;
    Image imageItem;
    Button buttonClick;



    float moveSpeed = 1;
    float flowSpeed = 0.2f;
    float bigSpeed = 6;
    Vector2 targetPos;
    bool isBeginUP;

    bool isUp;
    bool isPlayAudio;
    float _timeFlow;


    UI_HitBubbleManager ui_Manager;
    bool isClick;


    void Awake()
    {
        imageItem = transform.GetChild(0).GetComponent<Image>();
        spriteStar = imageItem.sprite;
        buttonClick = GetComponent<Button>();
        buttonClick.onClick.AddListener(Click);
    }

    public void Init(Vector2 startPos, Vector2 targetPos, UI_HitBubbleManager ui_Manager, bool isPlayAudio)
    {
        this.ui_Manager = ui_Manager;
        this.targetPos = targetPos;
        this.isPlayAudio = isPlayAudio;
        if (!isBadBubble)
        {
            if (ui_Manager.winPoint == 3)
            {
                imageItem.sprite = spriteJiangbei;
            }
            else
            {
                imageItem.sprite = spriteStar;
            }
        }
        isBeginUP = true;
        isClick = false;
        // The position is set in world space, and local z is then reset to 0.
        transform.position = startPos;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        transform.localScale = new Vector3(0.4f, 0.4f, 1);
        // Clicks stay off until the bubble reaches its target.
        buttonClick.enabled = false;
        gameObject.SetActive(true);
    }

    void Click()
    {
        //判定多点触摸
        if (Input.touchCount > 1 || isClick || ui_Manager.mifengIndex == 0)
        {
            return;
        }
        isClick = true;
        Check(false);
    }

    public void Check(bool isNotClick)
    {
        // True comes from the dragon's landing, false from a player click.
        if (isNotClick)
        {
            if (isBadBubble)
            {
                ui_Manager.Hurt();
                ui_Manager.BubbleManager(this);
            }
            else
            {
                ui_Manager.Eat();
                ui_Manager.BubbleManager(this);

            }
        }
        else
        {
            ui_Manager.BubbleManager(this);
            ui_Manager.Effect(new Vector3(transform.localPosition.x, transform.localPosition.y, -50), gameObject);
        }
    }
    void Update()
    {
        if (isBeginUP)
        {
            // Lerp moves a fraction of the remaining distance each frame and never lands exactly,
            // so arrival counts within 50 units.
            transform.localPosition = Vector2.Lerp(transform.localPosition, targetPos, moveSpeed * Time.deltaTime);

            if (Vector2.Distance(transform.localPosition, targetPos) < 50)
            {
                buttonClick.enabled = true;
                isBeginUP = false;
                ui_Manager.BeginThink();
                if (isPlayAudio)
                {
                    AudioManager.Play(clipBubbleBig);
                }
            }
        }
        else
        {

            transform.localScale = Vector2.Lerp(transform.localScale, Vector2.one, bigSpeed * Time.deltaTime);
            if (transform.localScale.x > 0.95f)
            {
                // The follower appears once the scale passes 0.95.
                isBeginFollow = true;
            }
            // The bubble drifts 0.2 units per second, one second down and then one second up,
            // alternately.
            _timeFlow += Time.deltaTime;
            if (isUp)
            {
                transform.Translate(flowSpeed * Vector2.down * Time.deltaTime);
                if (_timeFlow > 1)
                {
                    _timeFlow = 0;
                    isUp = false;
                }
            }
            else
            {
                transform.Translate(flowSpeed * Vector2.up * Time.deltaTime);
                if (_timeFlow > 1)
                {
                    _timeFlow = 0;
                    isUp = true;
                }
            }
        }
    }
}
