/*
 * Grows a placed bomb from 0.2 to full scale over 0.2 seconds, then after 3 seconds spawns the
 * explosion effect at its position, plays the explosion sound and destroys the bomb's whole
 * hierarchy. Start runs both coroutines in parallel. The growth counts unscaled time while the
 * fuse wait uses scaled time, so a time scale change affects only the fuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボンバーが設置する爆弾
/// </summary>
public class Bomb : MonoBehaviour 
{
    // 爆発するまでの時間
    private const float kWaitTime = 3.0f;
    // スケール変化にかかる時間
    private const float kTransScaleTime = 0.2f;
    // 初期スケール
	private const float kStartScale = 0.2f;
    // 最終スケール
	private const float kEndScale = 1.0f;

    // 爆発エフェクトのプレハブ
    public GameObject bombExplosion = null;

    // 爆発させるコルーチン
	private IEnumerator WaitExplosion(float second)
	{
		yield return new WaitForSeconds(second);

        // 爆発エフェクトを生成
		GameObject _bombExplosion = (GameObject)Instantiate(bombExplosion);
        _bombExplosion.transform.position = transform.position;

        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kVillainSpecialSound, SEPlayer.Key.kExplosion, true);

        // 爆弾を削除
		GameObject root = transform.root.gameObject;
		// Destroys the top-level root, not just this object; the explosion effect was created
		// unparented, so it survives.
		Destroy(root);

        yield break;
	}

    // スケールを変化されるコルーチン
	private IEnumerator TransScale(float second)
	{
		float time = 0;
		while (time <= second)
		{
			float rate = Mathf.Lerp(0, 1, time/second);
			// Example: at time 0.1 of 0.2, rate is 0.5 and scale is 0.2 + 0.8 × 0.5 = 0.6.
			float scale = Mathf.Lerp(kStartScale, kEndScale, rate);

			transform.localScale = new Vector3(scale, scale, scale);

			time += Time.unscaledDeltaTime;
			yield return 0;
		}

        yield break;
    }

    // Use this for initialization
    void Start () {
		StartCoroutine(TransScale(kTransScaleTime));
		StartCoroutine(WaitExplosion(kWaitTime));
	}
}
