// Stand-in for Steam's achievements: Steam is not on these machines, so an unlocked achievement
// is only recorded here, where a run or a test can see it.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static HashSet<string> achieved = new HashSet<string>();

		public static bool SetAchievement(string name)
		{
			achieved.Add(name);
			return true;
		}

		public static bool GetAchievement(string name, out bool isAchieved)
		{
			isAchieved = achieved.Contains(name);
			return true;
		}

		public static bool StoreStats()
		{
			return true;
		}
	}
}
