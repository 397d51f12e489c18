using UnityEngine;
using Xunit;

public class SmokeTest : GameTest
{
	[Fact]
	public void LevelLoadsAndSpawnsThePlayer()
	{
		Host.AddScene("KickAss-Levels", Level.KickAssLevels);
		UnityEngine.SceneManagement.SceneManager.LoadScene("KickAss-Levels");
		Host.Frames(2);
		Assert.NotNull(GameObject.Find("PLAYER"));
	}
}
