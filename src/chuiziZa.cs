/*
 * Swings a hammer at a peg each time it is pressed and counts the strikes. A press starts a swing
 * unless the previous one is still in its 0.6 s cooldown. Update then rotates the hammer toward
 * the wind-up rotation and, once close, toward the strike rotation, after which ZaEnd runs. The
 * name of the hammer's parent, 1D to 4D, picks which QiaoUP peg sinks. The third strike drives it
 * fully down, hides the hammer UI, returns the hammer to its original parent and opens the win
 * screen half a second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChuiziZa : MonoBehaviour,IPointerDownHandler, IPointerUpHandler {
	//槌子
	private bool isDone = false;
	public UI_QiaoManager uI_QiaoManager;
    public RectTransform[] QiaoUP;
    public Transform chuiziparent;
	private bool isend;
	private int zacishu = 0;
    private int zaIndex = 3;
	/// <summary>
	/// zaIndex 1 eases toward xuliRotation at speed 10 and zaIndex 2 toward zaRotation at speed 40;
	/// zaIndex 3 means idle until the next press.
	/// </summary>
	private Quaternion xuliRotation = new Quaternion(0,0,-0.2f,1);
    private Quaternion zaRotation = new Quaternion(0, 0, 0.3f, 1);
    private float xuliSpeed=10;
    private float zaSpeed=40;
	private bool isza=true;
	// Use this for initialization
	void Awake ()
	{
        // The parent at wake is where the hammer returns after the final strike.
        chuiziparent = transform.parent;
		uI_QiaoManager = GetComponentInParent<UI_QiaoManager>();
	}
	void Start ()
	{
		Init();
	}
	
	public void Init()
	{
		isDone = false;
		isDone = false;
		// Init leaves isDone and zacishu alone, so the hammer stays still until pressed.
		zaIndex = 1;
		isend = false;
		InitQiaoUP();
	}

	public void InitQiaoUP() 
	{
        // Expects at least four pegs in QiaoUP and puts all four back at their local origin.
        for(int i = 0; i < 4; i++)
        {
            QiaoUP[i].localPosition=Vector3.zero;
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
		// After the third strike the hammer stays frozen until Init clears isend.
		if (isend)
        {
            return;
        }
		if (isDone)
		{
            if (zaIndex == 1)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, xuliRotation,xuliSpeed*Time.deltaTime);
               
                // Compares Euler angles, so the step advances once their distance to the target
                // drops below one degree.
                if (Vector3.Distance(transform.rotation.eulerAngles, xuliRotation.eulerAngles) < 1)
                {
                    zaIndex = 2;
                }
            }
            else if (zaIndex == 2)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, zaRotation, zaSpeed * Time.deltaTime);
                if (Vector3.Distance(transform.rotation.eulerAngles, zaRotation.eulerAngles) < 1)
                {
                    ZaEnd();
                    zaIndex = 3;
                } 
            }
        }
	}
    public void ZaEnd()
    {
        // The first two strikes lower the matched peg by 5 units each and the third sets it to
        // -19.4, so every peg ends at the same depth.
        zacishu++;
        if(zacishu==3)
        {
            isend = true;
           if(transform.parent.name=="1D")
           {
                QiaoUP[0].localPosition=new Vector3(0f, -19.4f , 0);
           }
           else if(transform.parent.name=="2D")
           {
                QiaoUP[1].localPosition = new Vector3(0f, -19.4f, 0);
           }
           else if (transform.parent.name == "3D")
           {
                QiaoUP[2].localPosition = new Vector3(0f, -19.4f, 0);
           }
           else if (transform.parent.name == "4D")
           {
                QiaoUP[3].localPosition = new Vector3(0f, -19.4f, 0);
           }
            // The hammer also drops 10 units per strike, following the peg down.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 10, transform.localPosition.z);
            chuiziBlendTrans.Instance.UIHide();
            // Going back to chuiziparent detaches the hammer from the peg it had been attached to.
            transform.parent = chuiziparent;
            StartCoroutine(chuizixiaoshi());
            
        }
        else
        {
            if (transform.parent.name == "1D")
            {
                QiaoUP[0].localPosition = new Vector3(QiaoUP[0].localPosition.x, QiaoUP[0].localPosition.y - 5, QiaoUP[0].localPosition.z);
            }
            else if (transform.parent.name == "2D")
            {
                QiaoUP[1].localPosition = new Vector3(QiaoUP[1].localPosition.x, QiaoUP[1].localPosition.y - 5, QiaoUP[1].localPosition.z);
            }
            else if (transform.parent.name == "3D")
            {
                QiaoUP[2].localPosition = new Vector3(QiaoUP[2].localPosition.x, QiaoUP[2].localPosition.y - 5, QiaoUP[2].localPosition.z);
            }
            else if (transform.parent.name == "4D")
            {
                QiaoUP[3].localPosition = new Vector3(QiaoUP[3].localPosition.x, QiaoUP[3].localPosition.y - 5, QiaoUP[3].localPosition.z);
            }
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 10, transform.localPosition.z);
        }
    }

    //groundpanel点下时直接把true改为false，禁止敲击
    public void OnPointerDown(PointerEventData eventData)
    {
        // isza blocks new swings until playza re-enables it 0.6 s after the press, so quick taps
        // do not queue strikes.
        if (isza)
        {
            isza = false;
            isDone = true;
            zaIndex = 1;
            StartCoroutine(playza());
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        
    }

    IEnumerator chuizixiaoshi()
    {
        yield return new WaitForSeconds(0.5f);
        // Opens the win screen with this hammer's manager, then clears the strike count for the
        // next round.
        UI_GameWin.instance.Init(uI_QiaoManager);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.WinSound, false);
        zacishu = 0;
    }

    IEnumerator playza()
    {
        yield return new WaitForSeconds(0.3f);
        AudioManager.PlayConflict(Global.GlobalFolder, Global.zaqiaoSound, false);
        yield return new WaitForSeconds(0.3f);
        isza = true;
    }
}
