/*
 * Holds per-stage tuning for one boss and is serializable so it can be edited in the Unity
 * inspector. It carries maximum health, flags that switch off single attacks, and offsets for each
 * attack's base wait times, counts and flying height. The struct has no behaviour. A fresh value
 * has every flag false and every offset zero.
 */
using System;
using UnityEngine;


[Serializable]
public struct VillainRecipeParam
{
	public string		stageName;			// ステージ名
	public string		villainName;		// 名前

	[SerializeField][Tooltip( "体力" )]
	public float		healthMax;

	//■反撃行動
	[Header( "反撃行動" )]
	[SerializeField]
	public bool			isDisableCounterAttack;	// 反撃行動しないなら true

	//■レーザー
	[Header( "レーザー" )]
	[SerializeField]
	public bool			isDisableLaserLauncher;	// レーザーを出さない場合に true
	public float		laserDurationOffset;	// laserDurationのオフセット値
	public float		laserWaitTimeOffset;	// laserWaitTimeのオフセット値

	//■腕を振る攻撃（地震やチェーンソー、背びれ）
	[Header( "腕を振る攻撃（地震やチェーンソー、背びれ）" )]
	[SerializeField]
	public bool			isDisableArmSwing;			// 腕を振る攻撃を封印するなら true
	public float		armSwingWaitTimeOffset;		// チェーンソー、背びれの出現時間
	public float		armSwingStoreWaitTimeOffset;// チェーンソー、背びれの収納時間

	//■飛行高さ
	[Header( "飛行高さ" )]
	[SerializeField]
	public float		floatHaightOffset;	// floatHaightのオフセット値

	//■ボム
	[Header( "ボム" )]
	[SerializeField]
	public bool			isDisableBombMaker;		// ボムを出さない場合に true
	public float		bombMakeWaitTimeOffset;	// bombMakeWaitTime のオフセット値

	//■植物を出す攻撃
	[Header( "植物を出す攻撃" )]
	[SerializeField]
	public bool			isDisableGrowRose;		// 植物を出す攻撃を封印する場合に true
	public float		growRoseWaitTimeOffset;	// growRoseWaitTime のオフセット値
	/// <summary>
	/// The only integer offset, so it shifts a count of plants rather than a time.
	/// </summary>
	public int			growRoseNumOffset;		// growRoseNum のオフセット値

	//■腕を伸ばす攻撃
	[Header( "腕を伸ばす攻撃" )]
	[SerializeField]
	public bool			isDisableDriveHarpoon;		// 腕を伸ばす攻撃を封印する場合に true
	public float		driveHarpoonWaitTimeOffset;	// driveHarpoonWaitTime のオフセット値

	//■ミサイル
	[Header( "ミサイル" )]
	[SerializeField]
	public bool			isDisableMissileShooter;		// ミサイルを撃たない場合に true
	public float		missileWaitTimeOffset;		// missileWaitTime のオフセット値
}
