/*
 * Static helpers that store the current level and the highest level in PlayerPrefs under the keys
 * LevelNo and MaxLevel. The getters return 0 when a key has never been set. The levelNo field is
 * separate from the stored value.
 */
using UnityEngine;

namespace TrainSimulation
{
	public static class GlobalScript
	{
		/// <summary>
		/// Held only in memory; it is not written to PlayerPrefs.
		/// </summary>
		public static int currentEnvironmentPrefabNum;

		public static int levelNo = 0;
		
		public static int getLevelNo()
		{
			return PlayerPrefs.GetInt("LevelNo");
		}
		
		public static void setLevelNo(int levelNo)
		{
			PlayerPrefs.SetInt("LevelNo",levelNo);
		}
		
		public static int getMaxLevel()
		{
			return PlayerPrefs.GetInt("MaxLevel");
		}
		
		public static void setMaxLevel(int levelNumber)
		{
			// Logs every write of the highest level.
			Debug.Log ("setMax = " + levelNumber);
			PlayerPrefs.SetInt("MaxLevel",levelNumber);
		}
		
	}
}
