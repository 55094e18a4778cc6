/*
 * Each physics step this pushes its own Rigidbody2D toward the villain's position plus targetOffset, with
 * a fixed strength, until Disable is called.
 */
using UnityEngine;

public class HeroPullToTarget : MonoBehaviour
{
	// 吸い寄せ強さ
	// 値が大きくなるほど引力が強くなり、振りほどくのが難しくなる
	public float kPullForce = 100f;

	// 操作不可か？
	private bool isDisable;

	// 吸い寄せ対象のオフセット値
	public Vector3 targetOffset;
	public HeroController heroController;

	// 自分自身のRigidbody
	private Rigidbody2D myRigidbody = null;

	private void Start()
	{
		myRigidbody = GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		// 操作不可なら何もしない
		if (isDisable)
		{
			return;
		}

		// 吸い寄せ対象へのベクトル
		Vector2 pull = (Vector2)(heroController.villain.transform.position + targetOffset - transform.position);
		// After normalizing, the force does not depend on distance; its size is kPullForce.
		pull.Normalize();

		pull *= kPullForce;

		// 吸い寄せ力を反映
		myRigidbody.AddForce(pull, ForceMode2D.Force);
	}

	// 吸い寄せ力無効化
	public void Disable()
	{
		isDisable = true;
	}
}
