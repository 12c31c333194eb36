/*
 * Scene-side MonoBehaviour that forwards level, bus, gold and reset requests to the Database
 * singleton; it publishes itself through the static instance field only once Start runs.
 */
using UnityEngine;

public class DBManager : MonoBehaviour
{

	public static DBManager instance;
	private Database db;
	public int fg_facebook;
	public int fg_twitter;
	public int fg_anotherGame;

	void Start ()
	{
		instance = this;
	}

	public void AddLevel (string name)
	{
		Database.Instance.addLevel (name);
	}

	public void GiftAnotherGame ()
	{
		// Grants the fg_anotherGame gold amount once; the stored flag blocks repeat payouts, even
		// across sessions.
		if (!Database.Instance.fg_anotherGame) {
			Database.Instance.fg_anotherGame = true;
			Database.Instance.Gold += fg_anotherGame;
		}
	}

	public void GiveGold (int amount)
	{
		Database.Instance.Gold += amount;
	}

	public void Reset () {
		Database.Instance.Reset ();
	}

	public void OpenAllLevels ()
	{
		foreach (string l in GameConfigs.Levels) {
			Database.Instance.addLevel (l);
		}
	}

	public void OpenAllCars ()
	{
		foreach (string c in GameConfigs.Busses) {
			Database.Instance.addBus (c);
		}
	}
}
