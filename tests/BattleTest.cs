using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Starts a battle as the game does: the chosen hero, villain, difficulty and stage, then GameScene, past the first-battle UI.</summary>
	public abstract class BattleTest : HostTest
	{
		protected void StartBattle(int hero = 0, int villain = 0, int difficulty = 0, int stage = 0)
		{
			var data = GameData.Instance;
			data.heroIdx = hero;
			data.villainIdx = villain;
			data.difficultyIdx = difficulty;
			data.stageIdx = stage;
			Run("scene GameScene");
			Frames(2);
			if (Find("ButtonBattleStart") != null) Run("click ButtonBattleStart");
			Frames(30);
		}

		protected static GameSystem System => Find("GameSystem").GetComponent<GameSystem>();
		protected static GameObject Hero => System.hero;
		protected static GameObject Villain => System.villain;
		protected static GameObject Stage => System.stage;

		/// <summary>The hero's right leg lands on the ground.</summary>
		protected static void Land() => Run("hit HeroRightReg " + System.groundList[0].name + " 3");
		/// <summary>The hero's head hits the stage's dead check hard.</summary>
		protected static void Die() => Run("hit HeroHead " + Object.FindObjectOfType<HeroDeadCheck>().name + " 5");
		/// <summary>The landed hero kicks the villain until it is dead.</summary>
		protected static void Win()
		{
			Land();
			for (int i = 0; i < 20 && !Villain.GetComponent<VillainController>().IsDead(); i++) { Run("stay HeroRightReg " + Villain.name + " 5"); Frames(20); }
		}
		/// <summary>While the pause menu is up the part keeps its velocity: nothing pushes it.</summary>
		protected static void AssertNoPushWhilePaused(string part, int frames)
		{
			var data = System.GetComponent<GameDataSetter>();
			data.StartPauseMenu();
			var v = Find(part).GetComponent<Rigidbody2D>().velocity;
			Frames(frames);
			Assert.Equal(v, Find(part).GetComponent<Rigidbody2D>().velocity);
			data.EndPauseMenu();
		}
		protected static bool Shown(string name) => Find(name) != null;
		/// <summary>The sound effect player's audio source of a channel.</summary>
		protected static AudioSource SE(SEPlayer.Channel channel) => SEPlayer.Instance.transform.GetChild((int)channel).GetComponent<AudioSource>();
	}
}
