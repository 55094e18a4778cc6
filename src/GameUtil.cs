/*
 * Static helpers used across the game. One group sends analytics events through
 * GoogleAnalyticsTracker, building labels from the fixed name tables and zero-padded numbers.
 * Another turns a Transform in 2D so a chosen axis faces a point, and one formats seconds as hours
 * and minutes. The joint helpers set limits and motors on HingeJoint2D and SliderJoint2D. The two
 * Check methods report whether a motor-driven joint has reached the end of its range, so callers
 * can stop or reverse the motor with the Use and UnUse methods.
 */
using UnityEngine;

public class GameUtil : MonoBehaviour
{
	/// <summary>
	/// The name tables are indexed directly by the callers' difficulty, hero and villain indexes,
	/// so difficulty must be 0 to 2 and hero or villain 0 to 9; any other index throws
	/// IndexOutOfRangeException.
	/// </summary>
	private static readonly string[] AnalyticsDifficultyNames = new string[]{ "Easy", "Normal", "Hard" };
	private static readonly string[] AnalyticsHeroNames = new string[]{ "Hero01", "Hero02", "Hero03", "Hero04", "Hero05", "Hero06", "Hero07", "Hero08", "Hero09", "Hero10" };
	private static readonly string[] AnalyticsVillainNames = new string[]{ "Villain01", "Villain02", "Villain03", "Villain04", "Villain05", "Villain06", "Villain07", "Villain08", "Villain09", "Villain10" };
	
	public static void AnalyticsSendDays()
	{
		// startDateTime holds a DateTime.ToBinary value, and the day count is 1-based: after 2
		// days 5 hours, diff.Days is 2 and the label becomes "003".
		var startTime = System.DateTime.FromBinary(GameData.Instance.startDateTime);
		var now = System.DateTime.Now;
		
		var diff = now - startTime;
		var diffDays = (diff.Days+1).ToString("000");
		
		GoogleAnalyticsTracker.SendEvent("Days", "Days", diffDays, 1);
	}
	
	public static void AnalyticsSendPlayCount()
	{
		// The play count is padded to five digits, so 42 is sent as "00042".
		var playCount = GameData.Instance.playCount.ToString("00000");
		GoogleAnalyticsTracker.SendEvent("PlayCount", "PlayCount", playCount, 1);
	}
	
	public static void AnalyticsSendUnLockCount(int difficulty, int villainIdx)
	{
		// For example, difficulty 1 and villain 0 give "Normal_Villain01".
		var param = AnalyticsDifficultyNames[difficulty]+"_"+AnalyticsVillainNames[villainIdx];
		GoogleAnalyticsTracker.SendEvent("UnLockCount", "UnLockCount", param, 1L);
	}
	
	public static void AnalyticsSendHeroWinCount(int heroIdx, int difficulty, int villainIdx, int stageIdx)
	{
		var heroName = AnalyticsHeroNames[heroIdx];
		// The stage index is 0-based but is shown 1-based in two digits, so stageIdx 4 with
		// difficulty 2 and villain 2 gives "Hard_Villain03_05".
		var stageNumber = (stageIdx+1).ToString("00");

		var param = AnalyticsDifficultyNames[difficulty]+"_"+AnalyticsVillainNames[villainIdx]+"_"+stageNumber;
		GoogleAnalyticsTracker.SendEvent("HeroWinCount", heroName, param, 1L);
	}
	
	public static void AnalyticsSendHeroLoseCount(int heroIdx, int difficulty, int villainIdx, int stageIdx)
	{
		var heroName = AnalyticsHeroNames[heroIdx];
		var stageNumber = (stageIdx+1).ToString("00");
		
		var param = AnalyticsDifficultyNames[difficulty]+"_"+AnalyticsVillainNames[villainIdx]+"_"+stageNumber;
		GoogleAnalyticsTracker.SendEvent("HeroLoseCount", heroName, param, 1L);
	}
	
	/// <summary>
	/// Returns the angle in degrees, counterclockwise from +x, of the sprite's forward axis. Only
	/// the four exact unit vectors are recognised; any other vector falls back to 0, the same as
	/// right.
	/// </summary>
	private static float GetForwardDiffPoint(Vector2 forward)
	{
		if(object.Equals(forward, Vector2.up)) return 90.0f;
		if(object.Equals(forward, Vector2.right)) return 0.0f;
		if(object.Equals(forward, Vector2.left)) return 180.0f;
		if(object.Equals(forward, Vector2.down)) return 270.0f;
		
		return 0;
	}
	
	public static void LookAt2D(Transform t, Vector3 target, Vector2 forward)
	{
		var diff = GetForwardDiffPoint(forward);

		var dirVector = target - t.position;
		// Atan2 gives the angle from +x to the target. Subtracting the forward offset makes the
		// chosen axis point at the target: with forward up (90) and the target straight to the
		// right (0), the rotation is -90 about z.
		var dir = Mathf.Atan2(dirVector.y, dirVector.x) * Mathf.Rad2Deg;
		t.rotation = Quaternion.AngleAxis(dir-diff, Vector3.forward);
	}
	
	/// <summary>
	/// Only hours and minutes are returned. For 3725 s, minutes is (int)62.08 % 60 = 2 and hours is
	/// 1, giving "01:02"; 100 or more hours print more than two digits.
	/// </summary>
	public static string SecToTimeString(double sec)
	{
		var s = sec;
		var seconds = (int)s%60;
		s /= 60;
		var minutes = (int)s%60;
		s /= 60;
		var h = (int)s;
		return string.Empty+h.ToString("00")+":"+minutes.ToString("00");
	}
	
	public static void DisableAutoConfigureConnectedAnchor(Transform t)
	{
		// Walks all descendants depth first but leaves t itself alone. With auto-configure off,
		// each joint keeps its current connected anchor instead of having it recomputed.
		foreach(Transform child in t)
		{
			DisableAutoConfigureConnectedAnchor(child);
			var hingeJoint2d = child.GetComponent<HingeJoint2D>();
			if(hingeJoint2d != null)
			{
				hingeJoint2d.autoConfigureConnectedAnchor = false;
			}
		}
	}
	
	public static void SetHingeLimit(GameObject parts, float min, float max)
	{
		if(parts == null)
		{
			return;
		}
		
		// parts must carry a HingeJoint2D. limits is a struct property, so it is copied, changed
		// and assigned back; editing hj.limits.min directly would not compile.
		var hj = parts.GetComponent<HingeJoint2D>();
		
		var ja = hj.limits;
		ja.min = min;
		ja.max = max;
		hj.limits = ja;
	}
	
	public static void UseHingeMotor(GameObject parts, float speed, float maxTorque, bool reverse = false)
	{
		if(parts == null)
		{
			return;
		}
		
		var hj = parts.GetComponent<HingeJoint2D>();
		
		hj.useMotor = true;
		var jm2d = hj.motor;
		// reverse negates the speed. The motor struct uses the same copy, modify and assign-back
		// pattern as limits.
		jm2d.motorSpeed = reverse ? -speed : speed;
		jm2d.maxMotorTorque = maxTorque;
		hj.motor = jm2d;
	}
	
	public static void UnUseHingeMotor(GameObject parts)
	{
		if(parts == null)
		{
			return;
		}
		
		var hj = parts.GetComponent<HingeJoint2D>();
		
		hj.useMotor = false;
	}
	
	/// <summary>
	/// Returns 1 when the motor speed is positive and the angle is within margin of the upper
	/// limit. Returns -1 when the speed is zero or negative and the angle is within margin of the
	/// lower limit. Returns 0 otherwise, including when the motor is off or parts is null. Example:
	/// limits 0..90, margin 5, speed 100, angle 86 gives 1.
	/// </summary>
	public static int CheckHingeAngle(GameObject parts, float margin)
	{
		if(parts == null)
		{
			return 0;
		}
		
		var hj = parts.GetComponent<HingeJoint2D>();
		
		if(hj.useMotor)
		{
			if(hj.motor.motorSpeed > 0)
			{
				if(hj.jointAngle >= (hj.limits.max-margin))
				{
					return 1;
				}
			}
			else
			{
				if(hj.jointAngle <= (hj.limits.min+margin))
				{
					return -1;
				}
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Unlike UseHingeMotor, reverse defaults to true here, so the given speed is negated unless
	/// false is passed.
	/// </summary>
	public static void UseSliderMotor(GameObject parts, float speed, float maxTorque, bool reverse = true)
	{
		if(parts == null)
		{
			return;
		}
		
		var hj = parts.GetComponent<SliderJoint2D>();
		
		hj.useMotor = true;
		var jm2d = hj.motor;
		jm2d.motorSpeed = reverse ? -speed : speed;
		jm2d.maxMotorTorque = maxTorque;
		hj.motor = jm2d;
	}
	
	public static void UnUseSliderMotor(GameObject parts)
	{
		if(parts == null)
		{
			return;
		}
		
		var hj = parts.GetComponent<SliderJoint2D>();
		
		hj.useMotor = false;
	}
	
	/// <summary>
	/// Same decision as CheckHingeAngle, using jointTranslation against the slider limits.
	/// </summary>
	public static int CheckSliderTranslation(GameObject parts, float margin)
	{
		if(parts == null)
		{
			return 0;
		}
		
		var hj = parts.GetComponent<SliderJoint2D>();
		
		if(hj.useMotor)
		{
			if(hj.motor.motorSpeed > 0)
			{
				if(hj.jointTranslation >= (hj.limits.max-margin))
				{
					return 1;
				}
			}
			else
			{
				if(hj.jointTranslation <= (hj.limits.min+margin))
				{
					return -1;
				}
			}
		}
		
		return 0;
	}
}
