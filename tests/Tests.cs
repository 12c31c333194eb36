/*
 * Runs the scripts through Program's scene and command lines, checking both Database.Instance and
 * the status line that Run prints. The static constructor builds the scene once. Each test's
 * constructor points PlayerPrefs at a new file and resets the database, so every test begins from
 * defaults. Tests set state either directly on Database.Instance or through command lines, and
 * read results from the console output. NewStart makes a second Database to act as the next launch
 * reading the saved prefs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state (Database.Instance, PlayerPrefs, the scene), so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Tests
{
	/// <summary>
	/// The prefs path is set before BuildScene, so the Start calls it makes use a new, empty file.
	/// </summary>
	static Tests ()
	{
		PlayerPrefs.Path = NewPrefsFile ();
		Program.BuildScene ();
	}

	// Each test starts from the defaults, in prefs of its own.
	public Tests ()
	{
		// Setting Path drops the prefs held in memory, so nothing from the previous test is read.
		PlayerPrefs.Path = NewPrefsFile ();
		// Reset runs after the path change, so it works on this test's empty prefs.
		Database.Instance.Reset ();
	}

	static string NewPrefsFile ()
	{
		// A random name gives a file that does not exist yet, so prefs start empty.
		return Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".json");
	}

	// Runs the lines as the example does and returns what they printed.
	static string Run (params string[] lines)
	{
		// Console is sent to a new writer on each call, so only these lines' output is returned;
		// it stays redirected afterwards.
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		foreach (string line in lines) {
			Program.Run (line);
		}
		return output.ToString ();
	}

	static Database NewStart ()
	{
		// Passing true lets Activator use a non-public constructor, so a second instance can be
		// made beside Database.Instance.
		return (Database)Activator.CreateInstance (typeof (Database), true);
	}

	[Fact]
	public void FirstStartWritesDefaultsOnceAndSaveKeepsThemForTheNextStart ()
	{
		string file = NewPrefsFile ();
		PlayerPrefs.Path = file;
		Database db = NewStart ();
		// On an empty file a first start is expected to give 2000 gold, 10 pearl and quality level
		// 2.
		Assert.Equal (new[] { 2000, 10, 2 }, new[] { db.Gold, db.Pearl, db.QualityLevel });
		Assert.Equal (new[] { "FunMap1" }, db.Levels);
		Assert.Equal (new[] { "golf", "subaru" }, db.Busses);
		Assert.Empty (db.FreeMaps);
		// Paint 0 without texture is expected to be owned for each of the three cars in
		// GameConfigs.Busses.
		for (int i = 0; i < GameConfigs.Busses.Length; i++) {
			Assert.True (db.IsBusMaterialInInventory (i, false, 0));
		}
		db.Gold = 7;
		db.Save ();
		// Setting Path again drops the prefs in memory, so the next start has to read the saved
		// file; the check is then made on the first instance.
		PlayerPrefs.Path = file;
		NewStart ();
		Assert.Equal (7, db.Gold);
	}

	[Fact]
	public void LevelsAndCarsUnlockWithoutDuplicates ()
	{
		// Adding FunMap3 twice leaves one copy; OpenAllLevels then appends only the missing
		// FunMap2, after what is already there.
		Run ("DBManager AddLevel FunMap3", "DBManager AddLevel FunMap3");
		Assert.Equal (new[] { "FunMap1", "FunMap3" }, Database.Instance.Levels);
		Run ("DBManager OpenAllLevels", "DBManager OpenAllLevels", "DBManager OpenAllCars", "DBManager OpenAllCars");
		Assert.Equal (new[] { "FunMap1", "FunMap3", "FunMap2" }, Database.Instance.Levels);
		Assert.Equal (GameConfigs.Busses, Database.Instance.Busses);
	}

	[Fact]
	public void GoldIsGivenAndTheOtherGameGiftIsPaidOnce ()
	{
		Run ("DBManager GiveGold 100", "DBManager GiftAnotherGame", "DBManager GiftAnotherGame");
		// Expected 2000 + 100 + 500 = 2600, so the gift counts once although it was called twice.
		Assert.Equal (2000 + 100 + Program.dbManager.fg_anotherGame, Database.Instance.Gold);
	}

	[Fact]
	public void ResetBringsBackDefaultsButKeepsDailyRewardAndPaints ()
	{
		Database db = Database.Instance;
		db.Gold = 1;
		db.addLevel ("FunMap2");
		db.DailyRewardGiven = 3;
		// This paint is bought before Reset and is expected to still be owned afterwards.
		db.BuyBusMaterial (1, true, 2);
		Run ("DBManager Reset");
		Assert.Equal (2000, db.Gold);
		Assert.Equal (new[] { "FunMap1" }, db.Levels);
		Assert.Equal (3, db.DailyRewardGiven);
		Assert.True (db.IsBusMaterialInInventory (1, true, 2));
	}

	[Fact]
	public void FreeMapIsBoughtOnlyWhenUnlockedAndAffordable ()
	{
		Database db = Database.Instance;
		Assert.False (db.CheckFreeMap ("NoSuchMap"));
		// FreeMapOpenLevel lists FunMap2 for FreeMap2, so buying it fails while FunMap2 is locked.
		Assert.False (db.addFreeMap ("FreeMap2"));
		db.addLevel ("FunMap2");
		Assert.True (db.CheckFreeMap ("FreeMap2"));
		// Unlocked, but the starting 2000 gold is under the 2500 price, so the buy fails and gold
		// is unchanged.
		Assert.False (db.addFreeMap ("FreeMap2"));
		Assert.Equal (2000, db.Gold);
		db.Gold = 3000;
		Assert.True (db.addFreeMap ("FreeMap2"));
		// 3000 - 2500 = 500 gold left.
		Assert.Equal (500, db.Gold);
		Assert.True (db.CheckHadFreeMap ("FreeMap2"));
		Assert.False (db.CheckHadFreeMap ("FreeMap1"));
	}

	[Fact]
	public void PaintIsOwnedByCarTextureAndIndex ()
	{
		// Ownership is keyed on car, texture flag and index together; changing any one of them
		// finds nothing.
		Database.Instance.BuyBusMaterial (2, true, 3);
		Assert.True (Database.Instance.IsBusMaterialInInventory (2, true, 3));
		Assert.False (Database.Instance.IsBusMaterialInInventory (2, false, 3));
		Assert.False (Database.Instance.IsBusMaterialInInventory (1, true, 3));
		Assert.False (Database.Instance.IsBusMaterialInInventory (2, true, 0));
	}

	[Fact]
	public void QualitySetsLevelLensAtFiveOnlyAndMaterials ()
	{
		// Level 5 is the only one expected to enable the lens; the road takes the material with
		// the same index.
		Assert.Contains ("lens on, road quality 5]", Run ("LevelLoader SetQuality 5"));
		Assert.Contains ("lens off, road quality 3]", Run ("LevelLoader SetQuality 3"));
		Assert.Equal (3, QualitySettings.GetQualityLevel ());
		GameObject camera = GameObject.Find ("Camera");
		camera.SetActive (false);
		// With the first Camera hidden, Find returns this bare one, which has no lens; once it is
		// hidden too, no Camera is found and the second message is expected.
		GameObject bare = new GameObject ("Camera");
		Assert.Contains ("qua lens not found", Run ("LevelLoader SetQuality 1"));
		bare.SetActive (false);
		Assert.Contains ("qua cam not found", Run ("LevelLoader SetQuality 1"));
		// The scene is shared by all tests, so the original camera is shown again.
		camera.SetActive (true);
	}

	[Fact]
	public void LevelLoaderStartEmptiesTheBarRestoresTimeAndQualityAndRequestsAnAd ()
	{
		// Time, bar fill and saved quality get non-default values so that Start visibly restores
		// each of them.
		Time.timeScale = 0;
		Program.levelLoader.loadingBar.fillAmount = 0.5f;
		PlayerPrefs.SetInt ("QualityLevel", 4);
		string output = Run ("LevelLoader Start");
		Assert.Equal (0, Program.levelLoader.loadingBar.fillAmount);
		Assert.Equal (4, QualitySettings.GetQualityLevel ());
		Assert.Contains ("timeScale 1,", output);
		Assert.Contains ("interstitial requested", output);
		Database.Instance.ADSEnabled = false;
		Assert.DoesNotContain ("interstitial", Run ("LevelLoader Start"));
	}

	[Fact]
	public void OpenLevelShowsAnAdAndTheLoadingScreenThenActivatesTheLevelsScene ()
	{
		string output = Run ("LevelLoader OpenLevel FunMap2");
		Assert.Contains ("Loading scene: MEGA UPDATE", output);
		Assert.Contains ("interstitial shown", output);
		// While activation is held, progress is 0.9 and the test expects 89 percent.
		Assert.Contains ("[loading on, percent 89, level FunMap2,", output);
		Assert.DoesNotContain ("Scene activated", output);
		// An empty line runs one frame only, in which the scene is expected to be activated at 99
		// percent.
		output = Run ("");
		Assert.Contains ("Scene activated: MEGA UPDATE", output);
		Assert.Contains ("percent 99,", output);
		Assert.Contains ("Loading scene: 1-ASIL BOLUM", Run ("LevelLoader OpenLevel FreeMap1", ""));
	}

	[Fact]
	public void RestartOpensTheSavedLevelWithSoundAndTime ()
	{
		// Restart is expected to reload the saved level with timeScale and volume back at 1,
		// despite the earlier Mute and Pause.
		Run ("LevelLoader OpenLevel FunMap3", "", "LevelLoader Mute", "LevelLoader Pause");
		Assert.Contains ("[loading on, percent 89, level FunMap3, timeScale 1, volume 1,", Run ("LevelLoader Restart", ""));
	}

	[Fact]
	public void NextLevelOpensOnlyAnUnlockedNextLevel ()
	{
		PlayerPrefs.SetString ("LoadingLevel", "FunMap1");
		// Only FunMap1 is unlocked, so the next level, FunMap2, is locked and nothing loads.
		Assert.DoesNotContain ("Loading scene", Run ("LevelLoader NextLevel"));
		Database.Instance.addLevel ("FunMap2");
		Assert.Contains ("[loading on, percent 89, level FunMap2,", Run ("LevelLoader NextLevel", ""));
		Database.Instance.addLevel ("FunMap3");
		// Neither the last level nor an unknown name has a next level to open.
		foreach (string last in new[] { "FunMap3", "NoSuchLevel" }) {
			PlayerPrefs.SetString ("LoadingLevel", last);
			Assert.DoesNotContain ("Loading scene", Run ("LevelLoader NextLevel"));
		}
	}

	[Fact]
	public void MainMenuLoadsBehindTheLoadingScreen ()
	{
		// The empty second line runs the frame that activates the main menu.
		string output = Run ("LevelLoader GoToMainMenu", "");
		Assert.Contains ("Loading scene: " + GameConfigs.MainMenuScene, output);
		Assert.Contains ("[loading on,", output);
		Assert.Contains ("Scene activated: " + GameConfigs.MainMenuScene, output);
	}

	[Fact]
	public void PauseSilencesAndResumeRestoresUnlessMuted ()
	{
		// A volume other than 1 shows that Resume restores the value from before Pause; after
		// Mute, Resume keeps it at 0 until Unmute sets it to 1.
		AudioListener.volume = 0.5f;
		Assert.Contains ("timeScale 0, volume 0,", Run ("LevelLoader Pause"));
		Assert.Contains ("timeScale 1, volume 0.5,", Run ("LevelLoader Resume"));
		Run ("LevelLoader Pause", "LevelLoader Mute");
		Assert.Contains ("timeScale 1, volume 0,", Run ("LevelLoader Resume"));
		Assert.Contains ("volume 1,", Run ("LevelLoader Unmute"));
	}

	[Fact]
	public void LevelSelectorShowsOnlyTheSavedLevelsChildren ()
	{
		PlayerPrefs.SetString ("LoadingLevel", "FunMap2");
		// The child named for the saved level stays shown, along with each "mekan" child whose
		// comma list holds it; FunMap1 and FreeMap1 are hidden.
		Assert.Contains ("shown FunMap2 FunMap1,FunMap2 FunMap2,FreeMap1,", Run ("LevelSelector Start"));
	}
}
