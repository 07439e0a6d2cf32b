using UnityEngine;

/// <summary>
/// Holds achievement and update hooks.
/// </summary>
public class SteamStuff : MonoBehaviour
{
	/// <summary>
	/// Starts at 100.
	/// </summary>
	public static int userUpdate = 100;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {

    }

    public static void UnlockAchievement(string achievement)
    {
        Steamworks.SteamUserStats.SetAchievement(achievement);
        Steamworks.SteamUserStats.StoreStats();
    }
}
