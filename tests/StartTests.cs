using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Checks a first start's values and the title screen, reading saved data back on a restart and
	/// adding a scene from a SceneChanger.
	/// </summary>
	public class StartTests : HostTest
	{
		[Fact]
		public void FirstStartSetsTheFirstValuesAndReachesTheTitle()
		{
			var data = GameData.Instance;
			Assert.Equal(5, data.remainingLives);
			Assert.True(data.GetHeroUnLock(0));
			Assert.False(data.GetHeroUnLock(1));
			Assert.True(data.GetVillainUnLock(0, 0));
			Assert.False(data.GetVillainUnLock(1, 0));
			Assert.Equal(0, data.heroIdx);
			Assert.Equal(0, data.villainIdx);
			Assert.Equal(0, data.difficultyIdx);
			Assert.True(data.enableSound);
			Assert.True(data.enableNotify);
			Assert.NotEqual(0L, data.startDateTime);
			// The first start logs day 1 for the analytics event.
			Assert.Contains("GA event: Days/Days/001/1", Log);
			Assert.Contains("[TitleScene]", Screen());
			Assert.Contains("Version \"Version 1.0.0\"", Screen());
		}

		[Fact]
		public void AnAddingChangerRunOnStartAddsItsSceneOnce()
		{
			var changer = new UnityEngine.GameObject("OptionOnStart").AddComponent<SceneChanger>();
			(changer.sceneName, changer.isAdd, changer.isFade) = ("OptionScene", true, false);
			Frames(5);
			// Two loaded scenes mean the option scene was added to the title once, not loaded in
			// its place.
			Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.sceneCount);
		}

		[Fact]
		public void SavedDataIsReadBackOnTheNextStartAndDeleteBringsTheFirstValuesBack()
		{
			var data = GameData.Instance;
			data.remainingLives = 2;
			data.SetHeroUnLock(3, true);
			data.enableSound = false;
			long start = data.startDateTime;
			// SaveDataSave writes PlayerPrefs.json at once, with the game data as a JSON string
			// under "PASD".
			data.SaveDataSave();
			var prefs = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json")));
			var saved = System.Text.Json.JsonDocument.Parse(prefs.RootElement.GetProperty("PASD").GetString());
			Assert.Equal(2, saved.RootElement.GetProperty("m_remainingLives").GetInt32());

			Start();
			data = GameData.Instance;
			Assert.Equal(2, data.remainingLives);
			Assert.True(data.GetHeroUnLock(3));
			Assert.False(data.enableSound);
			// A restart reads the saved values back and keeps the first start's time rather than
			// setting a new one.
			Assert.Equal(start, data.startDateTime);

			// SaveDataDelete resets the values in memory at once, without another restart.
			data.SaveDataDelete();
			Assert.Equal(5, data.remainingLives);
			Assert.False(data.GetHeroUnLock(3));
			Assert.True(data.enableSound);
		}
	}
}
