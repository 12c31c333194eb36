using System;

/// <summary>
/// The game's fixed data: levels in play order, cars, and the free maps bought with gold.
/// </summary>
public static class GameConfigs
{
	public static readonly string[] Levels = { "FunMap1", "FunMap2", "FunMap3" };
	//Car: 0=golf 1=subaru
	public static readonly string[] Busses = { "golf", "subaru", "bus" };
	public const string MainMenuScene = "MainMenu";

	public static readonly string[] FreeMaps = { "FreeMap1", "FreeMap2" };
	// For each free map, the level that must be unlocked before it can be bought, and its price in gold.
	public static readonly string[] FreeMapOpenLevel = { "FunMap1", "FunMap2" };
	public static readonly int[] FreeMapPrices = { 1000, 2500 };

	public static int GetLevelID (string name)
	{
		return Array.IndexOf (Levels, name);
	}

	public static int GetFreeMapID (string name)
	{
		return Array.IndexOf (FreeMaps, name);
	}
}
