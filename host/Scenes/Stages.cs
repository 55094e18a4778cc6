// The five stages: placement points, camera centre, a ground that fixes the hero's legs and kills on a head hit, and gimmicks.
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static partial void RegisterStages()
		{
			for (int i = 1; i <= 5; i++)
			{
				// Copies the loop variable so that each prefab factory keeps its own stage number.
				// If the lambdas captured i, each would read the 6 left after the loop and build
				// Stage06 with no gimmicks.
				int n = i;
				Assets.Prefab("Prefabs/Stage/Stage0" + n, () => StagePrefab(n));
			}
		}

		private static GameObject StagePlace(string name, Transform parent, float x, float y, params System.Type[] types)
		{
			var go = Go(name, parent, types);
			go.transform.localPosition = new Vector3(x, y);
			return go;
		}

		// A box tagged "Stage" (size w × h); connect tells whether a landing leg is fixed to it.
		private static GameObject StageFloor(string name, Transform parent, float x, float y, float w, float h, bool connect = true, params System.Type[] types)
		{
			var go = StagePlace(name, parent, x, y, types);
			go.tag = "Stage";
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
			// connect goes to the ground check; moving bodies made by Body pass false, while
			// Ground and plain floors pass true.
			go.Add<HeroGroundCheck>(g => g.isEnableConnect = connect);
			return go;
		}

		private static GameObject StagePrefab(int n)
		{
			var root = Go("Stage0" + n);
			var r = root.transform;
			// The hero markers sit at x -6 and -4 and the villain markers at 3 and 5, one unit
			// each side of the given centre under a shared parent.
			foreach (var (who, x) in new[] { ("Hero", -5f), ("Villain", 4f) })
			{
				var at = Go(who + "PlacementPosition", r);
				StagePlace(who + "PlacementPositionMin", at.transform, x - 1, 0);
				StagePlace(who + "PlacementPositionMax", at.transform, x + 1, 0);
			}
			Go("CenterPosition", r, typeof(MoveCenterPosition), typeof(CameraZoom));
			// Ground spans x -12 to 12 with its top at y -2.5; it is the only floor here that gets
			// the dead check.
			StageFloor("Ground", r, 0, -3, 24, 1, true, typeof(HeroDeadCheck));
			// A movable piece is a 2 × 0.5 floor that does not fix legs, with a Rigidbody2D added
			// after the floor parts.
			GameObject Body(string name, float x, float y, params System.Type[] types)
			{
				var go = StageFloor(name, r, x, y, 2, 0.5f, false, types);
				go.AddComponent<Rigidbody2D>();
				return go;
			}
			GameObject Light(string name) => StagePlace(name, r, 0, 4, typeof(SpriteRenderer));
			switch (n)
			{
				case 1:
					var lift = Body("MoveFloor", 0, 1);
					// The lift travels between y 1 and y 3, taking 2 seconds per move and waiting
					// 1 second at each end.
					lift.Add<GimmickMover>(m => { m.movePosition = new[] { new Vector3(0, 1), new Vector3(0, 3) }; m.moveTime = 2f; m.waitTime = 1f; m.easetype = iTween.EaseType.easeInOutQuad; });
					// The rope hangs from (0, 6), and its line is drawn between itself and the
					// lift.
					StagePlace("Rope", r, 0, 6, typeof(LineRenderer)).Add<LineRendererPointSetter>(l => { l.target1 = l.gameObject; l.target2 = lift; });
					break;
				case 2:
					Body("Spinner", 0, 2).Add<GimmickSpinner>(s => { s.moveRotate = new[] { 0f, 90f, 180f }; s.moveTime = 1f; s.easetype = iTween.EaseType.linear; });
					Body("Drum", -2, -2).Add<GimmickSEPlayer>(s => s.seType = GimmickSEPlayer.SEType.kGimmickDrum);
					var lights = new[] { Light("StageLight1"), Light("StageLight2") };
					root.Add<Stage02LightBlink>(b => { b.stageLights = lights; b.alpha1 = 0.2f; b.alpha2 = 1f; b.duration = 0.5f; b.waitTime = 2f; });
					break;
				case 3:
					// The belt is centred at y -2.25 and is 0.5 high, so its bottom lies at -2.5,
					// on top of Ground; the effector pushes at speed 2.
					var conveyor = StageFloor("Conveyor", r, 0, -2.25f, 6, 0.5f, true, typeof(SurfaceEffector2D));
					conveyor.GetComponent<SurfaceEffector2D>().speed = 2f;
					Body("ClingWall", 3, 1).Add<GimmickCling>();
					var tire = Body("Tire", -3, -2);
					tire.Add<GimmickSEPlayer>(s => s.seType = GimmickSEPlayer.SEType.kGimmickTire);
					var rim = StagePlace("TireRim", tire.transform, 0, 0.3f, typeof(BoxCollider2D));
					// The rim sits 0.3 above the tire's centre and passes collision-enter events
					// on.
					rim.Add<ChildColliderTrigger2D>(c => c.isSendCollisionEnter2D = true);
					break;
				case 4:
					var exit = StagePlace("TeleportExit", r, -4, 3);
					Body("Teleporter", 2, -2).Add<GimmickTeleportation>(t => { t.exitPoint = exit; t.offset = new Vector2(0, 1); });
					var spot = Light("SpotLight");
					root.Add<Stage04LightMove>(m => { m.stageLight = spot; m.angle1 = -30; m.angle2 = 30; m.duration = 1f; m.waitTime = 2f; });
					break;
				case 5:
					Body("IronBall", 2, 2).Add<GimmickSEPlayer>(s => s.seType = GimmickSEPlayer.SEType.kGimmickIronBall);
					var trap = StageFloor("TrapFloor", r, -1, 0, 2, 0.5f);
					var sw = Body("Switch", 1, -2.5f).WithEvents<CollisionEventer>();
					// When anything collides with the switch, the trap floor is deactivated
					// through a persistent SetActive(false) call.
					sw.collisionEnterEvent.AddPersistentListener(trap, "SetActive", false);
					break;
			}
			return root;
		}
	}
}
