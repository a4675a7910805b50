/*
 * Fades a CanvasGroup toward a target alpha each frame and snaps the last step. UIShow sets the
 * target to 1 at speed 1 and turns on raycast blocking. UIHide sets the target to 0 at speed 3 and
 * turns it off. The static Instance is assigned in Start.
 */
using UnityEngine;
[RequireComponent(typeof(CanvasGroup))]
public class chuiziBlendTrans : MonoBehaviour
   
{
    private static chuiziBlendTrans instance;
    private CanvasGroup canvasGroup;
    public float fadeSpeed = 1;
    private float alpha = 0;

    public static chuiziBlendTrans Instance
    {
        get { return instance; }
    }
    void Awake()
    {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
    }

    // Use this for initialization
    void Start()
    {
        // Instance is set in Start, so code reading it during another component's Awake gets null.
        instance = this;
        canvasGroup.alpha = 0;
        alpha = 0;
    }
	
	// Update is called once per frame
	void Update ()
	{
	    if (alpha != canvasGroup.alpha)
	    {
	        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, alpha, fadeSpeed* Time.deltaTime);
            // Lerp only approaches the target, so alpha snaps once it is within 0.05; e.g. 0.96
            // goes straight to 1.
            if (Mathf.Abs(canvasGroup.alpha - alpha) < 0.05f)
	        {
	            canvasGroup.alpha = alpha;
	        }
	    }
	}
    //显示UI
    public void UIShow()
    {
        alpha = 1f;
        fadeSpeed = 1;
        // Raycast blocking switches at once, while the alpha still fades.
        canvasGroup.blocksRaycasts = true;
    }
    //隐藏UI
    public void UIHide()
    {
        alpha = 0f;
        fadeSpeed = 3;
        canvasGroup.blocksRaycasts = false;
    }

}
