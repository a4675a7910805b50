/*
 * Switches between tabbed side panels. Each on toggle brings its transform to the front and shows
 * the matching ideObj panel. The laoshuButton is hidden on the third tab only. Init always selects
 * the first tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleTransform : MonoBehaviour {

    public Toggle[] toggleGroup;
    public Transform[] toggleTransform;
    public GameObject laoshuButton;
    public GameObject[] ideObj;
    /// <summary>
    /// Toggles and transforms are paired by index. Whichever toggle is on is drawn last, so it sits
    /// above its siblings, and its panel opens. Index 2 hides laoshuButton, while indexes 0 and 1
    /// show it.
    /// </summary>
    public void SetToggleTransform()
    {
        for (int i = 0; i < toggleTransform.Length; i++)
        {
            if (toggleGroup[i].isOn)
            {
                toggleTransform[i].SetAsLastSibling();
                if (i == 2)
                {
                    OpenSide(2);
                    laoshuButton.SetActive(false);
                }
                else if (i == 0)
                {
                    OpenSide(0);
                    laoshuButton.SetActive(true);
                }
                else if (i == 1)
                {
                    OpenSide(1);
                    laoshuButton.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Turns on the first toggle, turns the rest off and opens panel 0. laoshuButton is not changed
    /// here.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < toggleTransform.Length; i++)
        {
            if (i == 0)
            {
                toggleGroup[0].isOn = true;
            }else
            {
                toggleGroup[i].isOn = false;
            }
        }
        OpenSide(0);
    }
    /// <summary>
    /// Hides all panels before showing openIndex, so only one stays active. An index outside ideObj
    /// throws.
    /// </summary>
    public void OpenSide(int openIndex)
    {
        for (int i = 0; i < ideObj.Length; i++)
        {
            ideObj[i].SetActive(false);
        }
        ideObj[openIndex].SetActive(true);
    }
}
