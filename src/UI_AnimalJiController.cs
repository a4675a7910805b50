/*
 * Holds an Animator and four methods that each set one bool parameter back to false: isError,
 * isRight, isWait and isWin.
 */
using UnityEngine;

public class UI_AnimalJiController : MonoBehaviour
{
	private Animator anima;

	private void Awake()
	{
		anima = GetComponent<Animator>();
	}

	private void ErrorOver()
	{
		anima.SetBool("isError", false);
	}

	private void RightOver()
	{
		anima.SetBool("isRight", false);
	}

	private void WaitOver()
	{
		anima.SetBool("isWait", false);
	}

	private void WinOver()
	{
		anima.SetBool("isWin", false);
	}
}
