/*
 * Runs a pump that takes three clicks. OnMouseDown and OnMouseUp count a press only if the pointer
 * moved no more than Global.ClickOffset. A counted press sets the Inflation parameter for the
 * current step on the manager's animaHuan and blocks input for 1 s through Pumping. After the
 * third press, Pumping records a right answer, calls HandleGame(true) and hides the pump.
 */
using System.Collections;
using UnityEngine;

public class UI_AnimalPumpOBJController : MonoBehaviour
{
	private Vector2 mousePos;

	private Vector2 lastPos;

	private int pumpCount;

	private UI_AnimalHuanGameManager ui_Manager;

	private Animator anima;

	private bool isPumping;

	private void Awake()
	{
		anima = GetComponent<Animator>();
	}

	public void Init(UI_AnimalHuanGameManager ui_Manager)
	{
		this.ui_Manager = ui_Manager;
		// Starts at 1 because it is the suffix of the first Inflation parameter, Inflation1.
		pumpCount = 1;
		base.gameObject.SetActive(true);
	}

	private void OnMouseDown()
	{
		if (!isPumping && pumpCount <= 3)
		{
			if (Input.touchCount > 1)
			{
				mousePos = Input.GetTouch(0).position;
			}
			else
			{
				mousePos = Input.mousePosition;
			}
		}
	}

	private void OnMouseUp()
	{
		if (isPumping || pumpCount > 3)
		{
			return;
		}
		if (Input.touchCount > 1)
		{
			lastPos = Input.GetTouch(0).position;
		}
		else
		{
			lastPos = Input.mousePosition;
		}
		if (!(Vector2.Distance(lastPos, mousePos) > Global.ClickOffset))
		{
			AudioManager.PlayConflict(Global.GlobalFolder, Global.AnimalHuanDaqiSound, false);
			anima.SetBool("isClick", true);
			// The value 1 becomes "Inflation1", and values up to 3 are accepted.
			ui_Manager.animaHuan.SetBool("Inflation" + pumpCount, true);
			pumpCount++;
			isPumping = true;
			StartCoroutine(Pumping());
		}
	}

	private IEnumerator Pumping()
	{
		yield return new WaitForSeconds(1f);
		anima.SetBool("isClick", false);
		isPumping = false;
		// pumpCount reaches 4 only after the third pump.
		if (pumpCount > 3)
		{
			ui_Manager.rightCount++;
			ui_Manager.HandleGame(true);
			base.gameObject.SetActive(false);
		}
	}
}
