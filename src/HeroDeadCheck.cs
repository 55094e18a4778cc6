/*
 * Finds the GameSystem component on the object named "GameSystem" at Start. Reports HeroDead when
 * HeroHead hits this object at a speed of 0.5 or more.
 */
using UnityEngine;

public class HeroDeadCheck : MonoBehaviour
{
	private GameSystem gameSystem = null;

	private void Start()
	{
		gameSystem = GameObject.Find("GameSystem").GetComponent<GameSystem>();
    }
	
	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.collider.gameObject.CompareTag("Hero"))
		{
			if(collision.collider.gameObject.name == "HeroHead")
			{
				// 一定の速度以下のときはセーフ
				if(collision.collider.attachedRigidbody.velocity.magnitude < 0.5f)
				{
					return;
				}
				
				gameSystem.HeroDead();
			}
		}
	}
}
