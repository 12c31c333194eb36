/*
 * Keeps all player progress and settings in PlayerPrefs behind an eagerly created singleton. Each
 * property reads or writes its PlayerPrefs key on every access, so nothing is cached and writes
 * take effect at once. Booleans are stored as 0/1 ints, and string arrays go through
 * PlayerPrefsArray. Ownership lists for buses, levels and free maps are rebuilt as longer arrays
 * and written back. Save must be called to flush PlayerPrefs to disk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class Database
{
	static Database instance = new Database ();
	private Database ()
	{
		// A missing key reads as 0, so defaults are written only on the first run, or after the
		// DatabaseCreated key is removed.
		if (PlayerPrefs.GetInt ("DatabaseCreated") == 0) {
			Defaults ();
			PlayerPrefs.SetInt ("DatabaseCreated", 1);
		}
	}
	public static Database Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Defaults overwrites only the keys it sets, so DailyRewardGiven and any purchased bus
	/// material keys keep their values after a reset.
	/// </summary>
	public void Reset () {
		Defaults ();
	}

	public void Save () {
		PlayerPrefs.Save ();
	}

	private void Defaults () {
		//Car: 0=golf 1=subaru
		Gold = 2000;
		Pearl = 10;
		GoldRate = 1;
		PearlRate = 1;
		LifeRate = 1;
		CurrentBus = 0;
		CurrentBusMaterialIsTexture = false;
		CurrentBusMaterialIndex = 0;
		Busses = new string[]{ "golf", "subaru" };
		Levels = new string[]{ "FunMap1" };
		FreeMaps = new string[]{ };
		fg_facebook = false;
		fg_twitter = false;
		fg_youtube = false;
		fg_vote = false;
		fg_anotherGame = false;
		ADSEnabled = true;
		// Assigning QualityLevel here also runs its setter's scene work, including the camera
		// lookup and the LODMaterial checks.
		QualityLevel = 2;
		Mute = true;
		Lang = 0;
		ControllerType = 2;
		Version = Application.version;
		Sensor = true;
		first = true;
		// Whole days counted from DateTime's zero tick in local time, so the value changes once
		// per local day.
		DailyRewardDay = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerDay);
		// Marks the non-texture material at index 0 as owned for every configured bus; for bus 1
		// that writes key "BusMaterial1-0-0".
		for(int i = 0; i < GameConfigs.Busses.Length; i ++){
			BuyBusMaterial (i, false, 0); //materyalleri aktif edelim ki varsayılanları gözüksün
		}
	}

	public int DailyRewardDay { get { return PlayerPrefs.GetInt ("DailyRewardDay"); } set { PlayerPrefs.SetInt ("DailyRewardDay", value); } }
	public int DailyRewardGiven { get { return PlayerPrefs.GetInt ("DailyRewardGiven"); } set { PlayerPrefs.SetInt ("DailyRewardGiven", value); } }
	public int Gold { get { return PlayerPrefs.GetInt ("Gold"); } set { PlayerPrefs.SetInt ("Gold", value); } }

	public int Pearl{ get { return PlayerPrefs.GetInt ("Pearl"); } set { PlayerPrefs.SetInt ("Pearl", value); } }

	public int GoldRate{ get { return PlayerPrefs.GetInt ("GoldRate"); } set { PlayerPrefs.SetInt ("GoldRate", value); } }
	public int PearlRate{ get { return PlayerPrefs.GetInt ("PearlRate"); } set { PlayerPrefs.SetInt ("PearlRate", value); } }
	public int LifeRate{ get { return PlayerPrefs.GetInt ("LifeRate"); } set { PlayerPrefs.SetInt ("LifeRate", value); } }

	public bool ADSEnabled {
		get {
			// Any nonzero stored value reads as true, not just 1.
			return PlayerPrefs.GetInt ("ADSEnabled") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("ADSEnabled", 1);
			} else {
				PlayerPrefs.SetInt ("ADSEnabled", 0);
			}
		}
	}

	public int CurrentBus {
		get {
			return PlayerPrefs.GetInt ("CurrentBus");
		}
		set {
			PlayerPrefs.SetInt ("CurrentBus", value);
		}
	}

	public bool CurrentBusMaterialIsTexture {
		get {
			return PlayerPrefs.GetInt ("CurrentBusMaterialIsTexture") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("CurrentBusMaterialIsTexture", 1);
			} else {
				PlayerPrefs.SetInt ("CurrentBusMaterialIsTexture", 0);
			}
		}
	}

	public bool fg_facebook {
		get {
			return PlayerPrefs.GetInt ("fg_facebook") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("fg_facebook", 1);
			} else {
				PlayerPrefs.SetInt ("fg_facebook", 0);
			}
		}
	}

	public bool first {
		get {
			return PlayerPrefs.GetInt ("first") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("first", 1);
			} else {
				PlayerPrefs.SetInt ("first", 0);
			}
		}
	}

	public bool Sensor {
		get {
			return PlayerPrefs.GetInt ("Sensor") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("Sensor", 1);
			} else {
				PlayerPrefs.SetInt ("Sensor", 0);
			}
		}
	}

	public bool fg_twitter {
		get {
			return PlayerPrefs.GetInt ("fg_twitter") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("fg_twitter", 1);
			} else {
				PlayerPrefs.SetInt ("fg_twitter", 0);
			}
		}
	}

	public bool fg_youtube {
		get {
			return PlayerPrefs.GetInt ("fg_youtube") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("fg_youtube", 1);
			} else {
				PlayerPrefs.SetInt ("fg_youtube", 0);
			}
		}
	}

	public bool fg_vote {
		get {
			return PlayerPrefs.GetInt ("fg_vote") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("fg_vote", 1);
			} else {
				PlayerPrefs.SetInt ("fg_vote", 0);
			}
		}
	}

	public bool fg_anotherGame {
		get {
			return PlayerPrefs.GetInt ("fg_anotherGame") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("fg_anotherGame", 1);
			} else {
				PlayerPrefs.SetInt ("fg_anotherGame", 0);
			}
		}
	}


	public int CurrentBusMaterialIndex {
		get {
			return PlayerPrefs.GetInt ("CurrentBusMaterialIndex");
		}
		set {
			PlayerPrefs.SetInt ("CurrentBusMaterialIndex", value);
		}
	}

	/// <summary>
	/// Ownership is one int key per bus, kind and index; busID 2, texture true and index 3 give
	/// "BusMaterial2-1-3".
	/// </summary>
	public bool IsBusMaterialInInventory(int busID, bool texture, int index) {
		int t = texture ? 1 : 0;
		return PlayerPrefs.GetInt ("BusMaterial" + busID + "-" + t + "-" + index) == 0 ? false : true;
	}

	/// <summary>
	/// Only ever sets the key to 1; no method here removes a material once bought.
	/// </summary>
	public void BuyBusMaterial(int busID, bool texture, int index){
		int t = texture ? 1 : 0;
		PlayerPrefs.SetInt ("BusMaterial" + busID + "-" + t + "-" + index, 1);
	}

	public string[] Busses
	{
		get{
			return PlayerPrefsArray.GetString ("Busses");
		}
		set{
			PlayerPrefsArray.SetString ("Busses", value);
		}
	}

	/// <summary>
	/// Compares names with ordinal string equality, so matching is case-sensitive.
	/// </summary>
	public bool CheckBus (string name)
	{
		foreach (string s in Busses) {
			if (s==name) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false and leaves storage untouched when the bus is already owned. Otherwise the
	/// Busses getter is read separately for Length and for CopyTo, then the array grown by one is
	/// written back in full.
	/// </summary>
	public bool addBus (string name)
	{
		if (CheckBus (name)) {
			return false;
		}
		int n = Busses.Length;
		string[] newBusses = new string[n + 1];
		Busses.CopyTo (newBusses, 0);
		newBusses [n] = name;
		Busses = newBusses;
		return true;
	}

	public string[] Levels
	{
		get{
			return PlayerPrefsArray.GetString ("Levels");
		}
		set{
			PlayerPrefsArray.SetString ("Levels", value);
		}
	}

	public bool CheckLevel (string name)
	{
		foreach (string s in Levels) {
			if (s == name)
				return true;
		}
		return false;
	}

	public string[] FreeMaps {
		get {
			return PlayerPrefsArray.GetString ("FreeMaps");
		}
		set {
			PlayerPrefsArray.SetString ("FreeMaps", value);
		}
	}

	public bool CheckHadFreeMap (string name) {
		foreach (string s in FreeMaps) {
			if (s == name)
				return true;
		}
		return false;
	}

	/// <summary>
	/// A free map becomes available when the level at its GameConfigs index in FreeMapOpenLevel is
	/// unlocked; a name that GetFreeMapID does not know returns -1 and yields false.
	/// </summary>
	public bool CheckFreeMap (string name)
	{
		int freeMapID = GameConfigs.GetFreeMapID (name);
		if (freeMapID != -1) {
			return CheckLevel (GameConfigs.FreeMapOpenLevel [freeMapID]);
		} else {
			return false;
		}
	}

	/// <summary>
	/// Fails with false and no change if the map is not available or Gold is below its price.
	/// Otherwise it deducts the price and then appends the name to FreeMaps. For example, with Gold
	/// 2000 and a price of 500, Gold becomes 1500.
	/// </summary>
	public bool addFreeMap (string name) {
		if (!CheckFreeMap (name))
			return false;
		if (Gold < GameConfigs.FreeMapPrices [GameConfigs.GetFreeMapID (name)])
			return false;
		Gold -= GameConfigs.FreeMapPrices [GameConfigs.GetFreeMapID (name)];
		int n = FreeMaps.Length;
		string[] newFreeMaps = new string[n + 1];
		FreeMaps.CopyTo (newFreeMaps, 0);
		newFreeMaps [n] = name;
		FreeMaps = newFreeMaps;
		return true;
	}

	/// <summary>
	/// Uses the same check-then-append pattern as addBus; a duplicate name returns false.
	/// </summary>
	public bool addLevel (string name)
	{
		if (CheckLevel (name)) {
			return false;
		}
		int n = Levels.Length;
		string[] newLevels = new string[n + 1];
		Levels.CopyTo (newLevels, 0);
		newLevels [n] = name;
		Levels = newLevels;
		return true;
	}

	public int QualityLevel {
		get {
			return PlayerPrefs.GetInt ("QualityLevel");
		}
		set {
			Debug.Log ("qua level : " + value);
			// Lens dirtiness is turned on only at quality level 5. If the object named Camera or
			// its component is missing, this step is skipped and only logged; the level is still
			// saved and applied.
			GameObject camObj = GameObject.Find ("Camera");
			if (camObj != null) {
				LensDirtiness lens = camObj.GetComponent<LensDirtiness> ();
				if (lens != null) {
					lens.enabled = value == 5;
				} else {
					Debug.Log ("qua lens not found");
				}
			} else {
				Debug.Log ("qua cam not found");
			}
			PlayerPrefs.SetInt ("QualityLevel", value);
			QualitySettings.SetQualityLevel (value);
			// Runs after the new level has been stored and applied, so each LODMaterial in the
			// scene is checked after the change.
			foreach (LODMaterial mat in GameObject.FindObjectsOfType<LODMaterial>()) {
				mat.Check ();
			}
		}
	}

	public bool Mute {
		get {
			return PlayerPrefs.GetInt ("Mute") == 0 ? false : true;
		}
		set {
			if (value) {
				PlayerPrefs.SetInt ("Mute", 1);
			} else {
				PlayerPrefs.SetInt ("Mute", 0);
			}
		}
	}

	public int Lang{ get { return PlayerPrefs.GetInt ("Lang"); } set { PlayerPrefs.SetInt ("Lang", value); } }

	public int ControllerType {
		get {
			return PlayerPrefs.GetInt ("ControllerType");
		}
		set {
			PlayerPrefs.SetInt ("ControllerType", value);
		}
	}

	public string Version {
		get {
			return PlayerPrefs.GetString ("Version");
		}
		set {
			PlayerPrefs.SetString ("Version", value);
		}
	}

	void Awake () {
		instance = this;
	}

}
