/*
 * Manages one answer box that hands out the key instead of the hammer. Init shows the word,
 * returns the button to its recorded start and runs MoveUp, which raises it 210 units and enables
 * it 1 s later. Check plays the word's clip and then handles the answer. A right answer opens the
 * box, shows ui_Key and calls its BeginDrag, and a wrong one plays the error sound; the result
 * goes to HandleGame. downCount is static in this class only, so it is separate from
 * UI_AnimalJiBox1's counter, and the fourth finished MoveDown calls NextGame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_AnimalJiBox2 : MonoBehaviour
{
	public Button buttonCheck;

	public Text textWord;

	public Image imageBox;

	public Sprite spriteOpenBox;

	private Sprite spriteDefaultBox;

	public bool isReally;

	private bool isClick;

	private Vector2 startPos;

	private UI_AnimalJiGameManager ui_Manager;

	private static int downCount;

	private Word word;

	private float speed = 3f;

	private void Awake()
	{
		buttonCheck = GetComponentInChildren<Button>();
		textWord = GetComponentInChildren<Text>();
		imageBox = base.transform.GetChild(0).GetChild(0).GetComponent<Image>();
		spriteDefaultBox = imageBox.sprite;
		startPos = Vector2.zero;
		buttonCheck.enabled = false;
		buttonCheck.onClick.AddListener(Check);
	}

	/// <summary>
	/// 初始化按钮和显示内容
	/// </summary>
	/// <param name="ui_Manager"> 笼子和框游戏控制器引用</param>
	/// <param name="word">载有单词内容的对象</param>
	/// <param name="isReally">真或假</param>
	public void Init(UI_AnimalJiGameManager ui_Manager, Word word, bool isReally)
	{
		this.word = word;
		// A zero startPos means no start has been recorded yet. The first MoveUp records it.
		if (startPos != Vector2.zero)
		{
			buttonCheck.transform.localPosition = startPos;
		}
		this.ui_Manager = ui_Manager;
		this.isReally = isReally;
		isClick = false;
		textWord.text = word.word;
		// Resets the counter that every box of this class shares.
		downCount = 0;
		imageBox.sprite = spriteDefaultBox;
		buttonCheck.enabled = false;
		StartCoroutine(MoveUp());
	}

	/// <summary>
	/// 检查按钮文本是否正确
	/// </summary>
	private void Check()
	{
		// Ignores multi-touch and any repeat click on the same box.
		if (Input.touchCount > 1 || isClick)
		{
			return;
		}
		downCount = 0;
		AudioManager.Play(Global.GlobalFolder, Global.AnimalClick);
		isClick = true;
		buttonCheck.enabled = false;
		AudioManager.PlayWaitOrder(TreasureManager.instance.GetClip(word.sort), false, true);
		if (isReally)
		{
			AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalJiRightSound, false, true);
			textWord.text = string.Empty;
			imageBox.sprite = spriteOpenBox;
			Transform parent = ui_Manager.ui_Key.transform.parent;
			ui_Manager.ui_Key.gameObject.SetActive(true);
			// Puts the key 30 px right of the pointer and 120 units above the box.
			ui_Manager.ui_Key.transform.position = new Vector3(Input.mousePosition.x + 30f, base.transform.position.y + 120f, 0f);
			ui_Manager.ui_Key.BeginDrag(ui_Manager);
		}
		else
		{
			AudioManager.PlayWaitOrder(Global.GlobalFolder, Global.AnimalJiErrorSound, false, true);
		}
		ui_Manager.HandleGame(isReally);
	}

	/// <summary>
	/// 按钮回弹
	/// </summary>
	public IEnumerator MoveDown()
	{
		buttonCheck.enabled = false;
		yield return new WaitForEndOfFrame();
		// Eases back until within 5 units of startPos.
		while (Vector2.Distance(buttonCheck.transform.localPosition, startPos) > 5f)
		{
			buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, startPos, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		downCount++;
		// The fourth box to lower back starts the next game.
		if (downCount == 4)
		{
			ui_Manager.NextGame();
		}
	}

	/// <summary>
	/// 按钮升起
	/// </summary>
	public IEnumerator MoveUp()
	{
		yield return new WaitForSeconds(0.1f);
		if (startPos == Vector2.zero)
		{
			startPos = buttonCheck.transform.localPosition;
		}
		// The target is 210 units above the current position.
		Vector2 vec = new Vector2(buttonCheck.transform.localPosition.x, buttonCheck.transform.localPosition.y + 210f);
		while (Vector2.Distance(buttonCheck.transform.localPosition, vec) > 5f)
		{
			buttonCheck.transform.localPosition = Vector2.Lerp(buttonCheck.transform.localPosition, vec, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		// The button becomes clickable 1 s after the rise.
		yield return new WaitForSeconds(1f);
		buttonCheck.enabled = true;
	}
}
