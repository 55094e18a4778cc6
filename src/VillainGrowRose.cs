using System.Collections;
using UnityEngine;

/// <summary>
/// Every kWaitTime seconds, grows a burst of simultaneousGrowNum roses near the hero, one every
/// simultaneousGrowDelay seconds, spread out sideways. Each spot is dropped onto Stage ground by a
/// downward raycast. Each rose gets a random tilt of up to 30 degrees and a small sideways nudge
/// toward that tilt. A VillainController on the same object supplies the hero.
/// </summary>
public class VillainGrowRose : MonoBehaviour
{
	private Vector3 targetPoint;
	private bool isDisable = false;

	public GameObject rose;
	public float kWaitTime = 5.0f;

	public int simultaneousGrowNum = 1;
	public float simultaneousGrowDelay = 0.0f;
	public float simultaneousGrowShiftX = 0.0f;

	public void Disable()
	{
		this.isDisable = true;
	}
	public void Enable()
	{
		this.isDisable = false;
	}


	private Vector2 GetGroundPosY(Vector2 basePos)
	{
		int layerMask = 1;
		// The ray starts 0.1 above the point and checks 20 units down, against layer 0 only. If it
		// finds no Stage collider, the rose keeps the hero's own position.
		RaycastHit2D hit = Physics2D.Raycast(basePos +  Vector2.up * 0.1f, Vector2.down, 20.0f, layerMask);

		if (hit.collider != null && hit.collider.gameObject.CompareTag("Stage"))
		{
			return hit.point;
		}
		return basePos;
	}


	void GrowRose(int index)
	{
		if (this.isDisable)
		{
			return;
		}

		targetPoint = GetComponent<VillainController>().hero.transform.position; 
		targetPoint.z = 0;

		if (this.simultaneousGrowNum > 1)
		{
			// Offset = shift × index − shift × count × 0.5. With shift 2 and count 3, indexes 0, 1
			// and 2 get −3, −1 and +1.
			targetPoint += new Vector3(this.simultaneousGrowShiftX * index - this.simultaneousGrowShiftX * this.simultaneousGrowNum * 0.5f, 0f, 0f);
		}

		targetPoint = this.GetGroundPosY(targetPoint);

		GameObject spawnRose = Instantiate(rose) as GameObject;
		// The spot is added to the prefab's position, so any position set in the prefab acts as an
		// extra offset.
		spawnRose.transform.position += targetPoint;

		float angle = Random.Range(-30f, 30f);
		spawnRose.transform.Rotate(new Vector3(0f,0f,angle));
		// A positive tilt moves the rose right by 0–1 units, and a negative tilt moves it left by
		// the same range.
		if (angle > 0)
		{
			var dx = Random.Range(0f, 1f);
			spawnRose.transform.position += new Vector3(dx,0f,0f);

		}
		else if (angle < 0)
		{
			var dx = Random.Range(-1f, 0f);
			spawnRose.transform.position += new Vector3(dx,0f,0f);
			
		}
	}


	IEnumerator WaitGrowRose()
	{

		// Disable is checked here when a burst starts, and GrowRose checks it again for each rose.
		if (this.isDisable)
		{
			yield break;
		}

		var wait = new WaitForSeconds(this.simultaneousGrowDelay);
		for (var i=0; i<simultaneousGrowNum; i++)
		{
			GrowRose(i);
			yield return wait;
		}

	}

	IEnumerator RepeatGrowRose()
	{
		var wait = new WaitForSeconds(kWaitTime);

		for (; ;)
		{
			yield return wait;
			// Each burst runs as its own coroutine. If a burst takes longer than kWaitTime, the
			// next one overlaps it.
			StartCoroutine(WaitGrowRose());
		}
	}

	void Start()
	{
		StartCoroutine(RepeatGrowRose());
	}
}
