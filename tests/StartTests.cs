/*
 * Checks that a single StartGame call ends in the hall scene after logging both hall and garden
 * initialization, and leaves a saveinit file in dataDir.
 */
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstStartVisitsEveryRoomWritesTheInitSaveAndReturnsToTheStart()
	{
		StartGame();

		Assert.True(M.initialized);
		Assert.Equal("hall", SceneManager.GetActiveScene().name);
		Assert.Contains("initialized scene hall", log.ToString());
		Assert.Contains("initialized scene garden", log.ToString());
		Assert.True(M.GetBool("Lamp_garden__saved"));
		Assert.True(File.Exists(Path.Combine(dataDir, "saveinit")));
	}
}
