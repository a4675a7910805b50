/*
 * Shows the player's diamond count, read once at Start from the user's props, with 0 when there is
 * no record. AddDiamonds raises only this component's number and then pulses the display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_DiamondsManager : MonoBehaviour
{
    public static UI_DiamondsManager instance;

    private Text textCount;

    private int num = 0;

    private Vector2 vecSize = new Vector2(1.2f, 1.2f);


    private void Awake()
    {
        textCount = GetComponentInChildren<Text>();
        instance = this;
    }

    private void Start()
    {
        SzUserProps userProps= DataUserProps.GetUserItemByprops_id((int)PropsType.DIAMOND, DataUserInfo.GetUserId());
        if (userProps != null)
        {
            num = DataUserProps.GetUserItemByprops_id((int)PropsType.DIAMOND, DataUserInfo.GetUserId()).Num;
        }
        else {
            num = 0;
        }
        textCount.text = num.ToString();
    }

    public void AddDiamonds()
    {
        num += 1;
        textCount.text = num.ToString();
        StartCoroutine(Shan());
    }

    public void AddDiamonds(int count)
    {
        num += count;
        textCount.text = num.ToString();
        StartCoroutine(Shan());
    }

    /// <summary>
    /// After one second, the scale moves between 1 and 1.2 at one unit per second. Reaching 1.18 or
    /// 1.02 counts as one turn, so four turns make two full pulses.
    /// </summary>
    private IEnumerator Shan()
    {
        yield return new WaitForSeconds(1);

        int count = 0;
        bool isBig = false;

        while (count < 4)
        {
            if (isBig)
            {
                transform.localScale = Vector2.MoveTowards(transform.localScale, Vector2.one, Time.deltaTime);
                if (transform.localScale.x < 1.02f)
                {
                    isBig = false;
                    count++;
                }
            }
            else
            {
                transform.localScale = Vector2.MoveTowards(transform.localScale, vecSize, Time.deltaTime);
                if (transform.localScale.x > 1.18f)
                {
                    isBig = true;
                    count++;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
