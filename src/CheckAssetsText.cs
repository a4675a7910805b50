using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading text that grows by one mark every half second and clears at three.
/// </summary>
public class CheckAssetsText: MonoBehaviour{


    public Text myText;

    public float startTime;
	// Use this for initialization
	void Start () {
        startTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (myText.text.Length >= 3)
        {
            myText.text = string.Empty;
        }
        startTime += Time.deltaTime;
        if (startTime > 0.5f)
        {
            myText.text += "。";
            startTime = 0;
        }
    }
}
