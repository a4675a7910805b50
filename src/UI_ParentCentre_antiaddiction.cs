/*
 * Edits the rest interval and the wake and sleep times: Show loads the saved UserSetting and fills
 * the toggles and time texts, the two buttons open the shared time picker on one of those texts,
 * and CloseWindow writes the chosen values back and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ParentCentre_antiaddiction : MonoBehaviour
{

	public Button closeButton;
	public UI_ParentCentre_Rest_ChooseTime chooseTime;
	public List<Toggle> listToggleRestTimes;
	public Text textUpTime;
	public Button buttonUp;
	public Text textSleepTime;
	public Button buttonSleep;

	UserSetting us;


	Dictionary<int, int> timeDic;

	bool isAudio;
	void Start()
	{
		closeButton.onClick.AddListener(CloseWindow);
		for (int i = 0; i < listToggleRestTimes.Count; i++)
		{
			listToggleRestTimes[i].onValueChanged.AddListener(Click);
		}
	}

	/// <summary>
	/// The first toggle callback after Show is swallowed, so turning on the toggle that Show
	/// selects itself plays no click sound.
	/// </summary>
	void Click(bool value)
	{
		if (!isAudio)
		{
			isAudio = true;
			return;
		}
		AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
	}
	void CloseWindow()
	{
		AudioManager.Play(Global.GlobalFolder, Global.Click3Sound);
		for (int i = 0; i < listToggleRestTimes.Count; i++)
		{
			if (listToggleRestTimes[i].isOn)
			{
				// Intervals are stored one-based: the third toggle (i = 2) saves 3, and Show reads
				// it back as index UseInterval - 1.
				us.UseInterval = (i + 1);
				break;
			}
		}
		us.Uptime = textUpTime.text;
		us.Sleeptime = textSleepTime.text;
		DataUserSetting.SetUserSetting(us);
		gameObject.SetActive(false);
	}

	void Awake()
	{
		timeDic = new Dictionary<int, int>();
		timeDic.Add(0, 10);
		timeDic.Add(1, 30);
		timeDic.Add(2, 60);
		Init_Event();
	}

	void Init_Event()
	{
		buttonUp.onClick.AddListener(ShowChooseUpTime);
		buttonSleep.onClick.AddListener(ShowChooseSleepTime);
	}

	void ShowChooseUpTime()
	{
		AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
		chooseTime.Show(textUpTime);
	}
	void ShowChooseSleepTime()
	{
		AudioManager.Play(Global.GlobalFolder, Global.Click2Sound);
		chooseTime.Show(textSleepTime);
	}
	public void Show()
	{
		if (us == null)
		{
			us = DataUserSetting.GetUserSetting();
		}
		// Missing times fall back to fixed defaults before they are shown.
		if (us.Sleeptime == null)
		{
			us.Sleeptime = "00:00";
		}
		if (us.Uptime == null)
		{
			us.Uptime = "22:00";
		}
		textUpTime.text = us.Uptime;
		textSleepTime.text = us.Sleeptime;

		isAudio = false;
		listToggleRestTimes[us.UseInterval - 1].isOn = true;
		gameObject.SetActive(true);
	}
}
