/*
 * Shows the travel dialog for a chosen map location. SetDialogue fills in the name, background,
 * level markers, walk and run times and energy price, all taken from MapController, and keeps the
 * location for Go or Run. Run takes the price from the player's energy before MapController starts
 * the trip, while Exit clears the scene and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueShelterMap : MonoBehaviour
{
	public	Text	nameShelter;

	public	Image	bg;

	public string scene;

	public GameObject[] levels;

	public Text timeRun;

	public Text timeGo;

	public Text price;

	public GameObject btnRun;

	private ShelterMap shelter;

	public void SetDialogue(ShelterMap shelter)
	{
		// Returns early while the dialog is already open, so a second location tap cannot replace
		// the one shown.
		if (gameObject.activeSelf)
		{
			return;
		}
		// Replaces a fixed set of English location names with fixed display names before the label
		// is set; other names pass through unchanged.
		if (shelter.shelterName == "Home")
		{
			shelter.shelterName = "基地";
		}
		if (shelter.shelterName == "Shelter 256")
		{
			shelter.shelterName = "庇护所 256号";
		}
		if (shelter.shelterName == "Shelter 489")
		{
			shelter.shelterName = "庇护所 489号";
		}
		if (shelter.shelterName == "Shelter 334")
		{
			shelter.shelterName = "庇护所 334号";
		}
		if (shelter.shelterName == "Air drop")
		{
			shelter.shelterName = "空投";
		}
		if (shelter.shelterName == "Factory")
		{
			shelter.shelterName = "工厂";
		}
		if (shelter.shelterName == "Base Raider")
		{
			shelter.shelterName = "掠夺者基地";
		}
		if (shelter.shelterName == "Crash Plane")
		{
			shelter.shelterName = "坠毁飞机";
		}
		this.nameShelter.text = shelter.shelterName;
		this.scene = shelter.scene;
		this.bg.sprite = shelter.spritBg;
		gameObject.SetActive(true);
		// Turns on only the first shelter.level markers; for example, level 2 with four markers
		// leaves markers 0 and 1 on.
		for (int i = 0; i < this.levels.Length; i++)
		{
			this.levels[i].SetActive(true);
			if (i >= shelter.level)
			{
				this.levels[i].SetActive(false);
			}
		}
		this.shelter = shelter;
		TimeMap runTime = MapController.instance.TimeRun(shelter);
		this.timeRun.text = runTime.Minutes + "m " + runTime.Seconds + "s";
		TimeMap goTime = MapController.instance.TimeGo(shelter);
		this.timeGo.text = goTime.Minutes + "m " + goTime.Seconds + "s";
		int price = MapController.instance.GetPrice(shelter);
		this.price.text = price.ToString();
		// When energy cannot cover the price, the run time and run button are hidden, leaving
		// walking only; energy equal to the price still allows running.
		this.timeRun.gameObject.SetActive(true);
		this.btnRun.gameObject.SetActive(true);
		if (price > Core.pis.energy)
		{
			this.timeRun.gameObject.SetActive(false);
			this.btnRun.gameObject.SetActive(false);
		}
	}

	public void Go()
	{
		Core.sound.AudioTap();
		gameObject.SetActive(false);
		MapController.instance.Go(this.shelter);
	}

	public void Exit()
	{
		Core.sound.AudioClose();
		this.scene = string.Empty;
		gameObject.SetActive(false);
	}

	public void Run()
	{
		Core.sound.AudioTap();
		// Energy is charged only for running; Go charges nothing here.
		Core.pis.energy -= MapController.instance.GetPrice(this.shelter);
		gameObject.SetActive(false);
		MapController.instance.Run(this.shelter);
	}
}
