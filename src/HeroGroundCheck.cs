/*
 * Handles Hero-tagged collisions. A hit faster than 2 spawns a dust effect at the first contact
 * point. The hero root's HeroController is then told to ConnectGround, or, when isEnableConnect is
 * false, NoConnectLanding.
 */
using UnityEngine;

public class HeroGroundCheck : MonoBehaviour
{
	public bool isEnableConnect = true;

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.gameObject.CompareTag("Hero"))
		{
			if(collision.collider.attachedRigidbody)
			{
				if(collision.collider.attachedRigidbody.velocity.magnitude > 2.0f){
					CommonEffect.Instance.DustUpEfectInstantiate(collision.contacts[0].point);
				}
			}
			
			HeroController hCtrl = collision.collider.gameObject.transform.root.gameObject.GetComponent<HeroController>();
			if(hCtrl)
			{
				if(isEnableConnect)
				{
					hCtrl.ConnectGround(collision.collider.gameObject);
				}
				else
				{
					hCtrl.NoConnectLanding(collision.collider.gameObject, true);
				}
			}
		}
	}
}
