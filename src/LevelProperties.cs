using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A battle zone's level: spawn limits, gem reward and the enemies it sends.
/// </summary>
[System.Serializable]
public class LevelSetting
{
	public int maxOnScene;
	public int maxTotal;
	public float spawnInterval;
	public int gemReward;
	public List<StatsAndAttributes> enemyList = new List<StatsAndAttributes>();
}

/// <summary>
/// Sits on the battle window; the zone's setting is handed on to the battle scene through the
/// static field.
/// </summary>
public class LevelProperties : MonoBehaviour
{
	public static LevelSetting levelSetting;

	public void setting(LevelSetting newSetting)
	{
		levelSetting = newSetting;
	}

	public void reset()
	{
		levelSetting = null;
	}
}
