/*
 * When a Hero-tagged collider hits this object, moves the hero's whole root to exitPoint plus
 * offset, keeping exitPoint's z. It then calls DisconnectGround on the HeroController found on
 * that root.
 */
using UnityEngine;

public class GimmickTeleportation : MonoBehaviour
{
	public GameObject exitPoint;
	public Vector2 offset;

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.gameObject.CompareTag("Hero"))
		{
			var newPosition = new Vector3 (exitPoint.transform.position.x + offset.x, exitPoint.transform.position.y + offset.y, exitPoint.transform.position.z);
			collision.collider.transform.root.position = newPosition;

			HeroController hCtrl = collision.collider.gameObject.transform.root.gameObject.GetComponent<HeroController>();
			hCtrl.DisconnectGround();
		}
	}
}
