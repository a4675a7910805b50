/*
 * Sets a text label to the name passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BookShelfWordType : MonoBehaviour
{
    public Text textType;

    public void Init(string name)
    {
        textType.text = name;
    }
}
