/*
 * Drives the revive panel shown when the player is downed. ShowMenu shows the stored defibrillator
 * count and hides the ad button. Use spends one defibrillator to close the dead screen. UseADS
 * closes the dead screen after saving a time, and Die opens the dead menu instead.
 */
using System;
using TORVORO.Localization;
using UnityEngine;
using UnityEngine.UI;

public class DefibrillatorMenu : MonoBehaviour
{
	private static bool showAds;

	public Text use;

	public GameObject BtnADS;

	public void ShowMenu()
	{
		use.text = LocalizationManager.Localize("Inventory.DefebrillatorUse") + " ( " + Core.pis.defibrillator + " )";
		gameObject.SetActive(true);
		BtnADS.SetActive(false);
		transform.Find("Under").Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
		transform.Find("Under").Find("Text").GetComponent<Text>().fontSize = 102;
	}

	public void Use()
	{
		// Checking for a positive count keeps it from going negative; at zero an alarm plays and
		// the dead screen stays open.
		if (Core.pis.defibrillator > 0)
		{
			Core.sound.AudioTap();
			Core.pis.defibrillator--;
			Core.hud.CloseDead();
		}
		else
		{
			Core.sound.AudioAlarm();
		}
	}

	public void UseADS()
	{
		DateTime dateTime = TimeManager.DataNet.AddHours(2.0);
		// Saved as text under the TimeADS key; for example, a network time of 10:00 stores 12:00.
		PlayerPrefs.SetString("TimeADS", dateTime.ToString());
		Core.hud.CloseDead();
		DefibrillatorMenu.showAds = false;
	}

	public void Die()
	{
		Core.sound.AudioTap();
		Core.hud.ShowDeadMenu();
		DefibrillatorMenu.showAds = true;
	}

	public void Tap()
	{
		Core.sound.AudioTap();
	}

	static DefibrillatorMenu()
	{
		DefibrillatorMenu.showAds = true;
	}
}
