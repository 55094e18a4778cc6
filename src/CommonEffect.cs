/*
 * Global factory for shared effects. Awake publishes this component as Instance and loads the hit,
 * dust, big bang and preliminary action prefabs from Resources, and each method clones one prefab
 * at a given position and returns the clone. Callers must wait until Awake has run, since both
 * Instance and the prefabs are set there, and a later Awake on another instance replaces Instance.
 * Nothing here destroys the clones, so their lifetime is up to the prefab or the caller.
 */
using UnityEngine;

/// <summary>
/// 共通のエフェクトを生成するクラス
/// </summary>
public class CommonEffect : MonoBehaviour
{
    // ヒットエフェクトのランダムでかけれられる最小の拡大率
    private const float kHitEffectScaleMin = 0.5f;

    // ヒットエフェクトのランダムでかけられる最大の拡大率
    private const float kHitEffectScaleMax = 1.0f;

    //--------------------------------
    // エフェクトプレハブ
    //--------------------------------
    // ヒットエフェクト
    private GameObject hitEffect = null;
    // 着地砂ほこり
    private GameObject dustUpEffect = null;
    // とおせんぼ削除エフェクト
    private GameObject bigBangEffect = null;
    //攻撃前準備攻撃の光エフェクト
    private GameObject preliminaryActionEffect = null;

    /// <summary>
    /// ステータス取得
    /// </summary>
    public static CommonEffect Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// ヒットエフェクトを生成
    /// </summary>
    /// <param name="pos">エフェクトの位置</param>
    /// <returns>生成したゲームオブジェクト</returns>
    public GameObject HitEfectInstantiate(Vector3 pos)
    {
        var clone = Instantiate(hitEffect);
        clone.transform.position = pos;
        // サイズをランダムにして画像表現を被らない様にする
        float scale = Random.Range(kHitEffectScaleMin, kHitEffectScaleMax);
        // The two-argument Vector3 sets the z scale to 0; only x and y get the random value.
        clone.transform.localScale = new Vector3(scale, scale);
        return clone;
    }

    /// <summary>
    /// 着地砂埃を生成
    /// </summary>
    /// <param name="pos">エフェクトの位置</param>
    /// <returns>生成したゲームオブジェクト</returns>
    public GameObject DustUpEfectInstantiate(Vector3 pos)
    {
        var clone = Instantiate(dustUpEffect);
        clone.transform.position = pos;
        return clone;
    }

    /// <summary>
    /// とおせんぼ削除エフェクトを生成
    /// </summary>
    /// <param name="pos">エフェクトの位置</param>
    /// <returns>生成したゲームオブジェクト</returns>
    public GameObject BigBangEfectInstantiate(Vector3 pos)
    {
        var clone = Instantiate(bigBangEffect);
        clone.transform.position = pos;
        return clone;
    }

    /// <summary>
    /// 攻撃前準備エフェクトを生成
    /// </summary>
    /// <param name="pos">エフェクトの位置</param>
    /// <returns>生成したゲームオブジェクト</returns>
    public GameObject PreliminaryActionEffectInstantiate(Vector3 pos)
    {
        var clone = Instantiate(preliminaryActionEffect);
        clone.transform.position = pos;
        return clone;
    }

    void Awake()
    {
        // A path that Resources.Load cannot find yields null for that prefab field.
        Instance = this;

        // プレハブ読み込み
        hitEffect               = (GameObject)Resources.Load( "LimpHero/Prefabs/Effect/HitEffect" );
        dustUpEffect            = (GameObject)Resources.Load( "LimpHero/Prefabs/Effect/DustUpEffect" );
        bigBangEffect           = (GameObject)Resources.Load( "LimpHero/Prefabs/Effect/LightBigBangEffect" );
        preliminaryActionEffect = (GameObject)Resources.Load( "LimpHero/Prefabs/Effect/PreliminaryActionEffect" );
    }
}
