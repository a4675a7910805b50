/*
 * Loops a hint animation: while active, the child image grows toward 1.5 and fades toward clear
 * each frame, then snaps back to normal size and white.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示图片循环放大并渐隐的动画
/// </summary>
public class UI_MicController : MonoBehaviour
{
    Image imageHint;
    public int speed = 3;
    bool isBegin;

    /// <summary>
    /// 放大后的缩放比
    /// </summary>
    Vector2 bigScale;

    void Awake()
    {
        bigScale = new Vector2(1.5f, 1.5f);
        imageHint = transform.GetChild(0).GetComponent<Image>();
    }
    void Start()
    {
        gameObject.SetActive(false);
    }
    public void Begin()
    {
        Back();
        isBegin = true;
        gameObject.SetActive(true);
    }

    public void End()
    {
        isBegin = false;
        gameObject.SetActive(false);
    }
    void Update()
    {
        if (!isBegin)
        {
            return;
        }
        // Lerp by speed × deltaTime approaches the target ever more slowly and never quite reaches
        // 1.5, so the restart threshold is set just below it at 1.48.
        imageHint.transform.localScale = Vector2.Lerp(imageHint.transform.localScale, bigScale, speed * Time.deltaTime);
        imageHint.color = Color.Lerp(imageHint.color, Color.clear, speed * Time.deltaTime);

        if (imageHint.transform.localScale.x > 1.48f)
        {
            Back();
        }
    }

    private void Back()
    {
        imageHint.transform.localScale = Vector2.one;
        imageHint.color = Color.white;
    }
}
