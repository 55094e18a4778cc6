/*
 * Turns a VillainRecipeParam into game objects. InstantiateStage loads and clones the named stage
 * prefab. InstantiateVillain clones the named villain, sets its maximum health, then retunes each
 * optional behaviour component it has by the recipe's offsets or removes it. Clone names are reset
 * to the prefab name.
 */
using UnityEngine;

public class VillainRecipe : MonoBehaviour {

	public VillainRecipeParam recipe;

	//--------------------------------------
	// ステージのレシピにしたがって生成.
	//--------------------------------------
	public GameObject InstantiateStage()
	{
		GameObject stage = (GameObject)Resources.Load("LimpHero/Prefabs/Stage/"+recipe.stageName);
		GameObject stageClone = Instantiate(stage);
		stageClone.name = stage.name;
		return stageClone;
	}
	//--------------------------------------
	// レシピに基づいてヴィランを生成
	// ヴィランのパーツの数値を変えるか、無効にする
	//--------------------------------------
	public GameObject InstantiateVillain()
	{
		GameObject villain = (GameObject)Resources.Load("LimpHero/Prefabs/Villain/"+recipe.villainName); 
		GameObject villainClone = Instantiate(villain);
		villainClone.name = villain.name;
		
		//体力の変更.
		villainClone.GetComponent<VillainController>().healthMax = recipe.healthMax;

		//カウンター攻撃を無効にするかどうか.
		if(recipe.isDisableCounterAttack){
			VillainActionEventReceiver vaer = villainClone.GetComponent<VillainActionEventReceiver>();
			if(vaer){
				Destroy(vaer);
			}
		}

		//レーザーを無効にするかどうか
		VillainLaserLauncher vll = villainClone.GetComponent<VillainLaserLauncher>();
		if(vll){
			// Offsets are added, then clamped at zero: a 2 second duration with an offset of -3
			// becomes 0, not -1.
			vll.kLaserDuration += recipe.laserDurationOffset;
			vll.kLaserDuration = Mathf.Max(0,vll.kLaserDuration);

			vll.kLaserWaitTime += recipe.laserWaitTimeOffset;
			vll.kLaserWaitTime = Mathf.Max(0,vll.kLaserWaitTime);
		
			// Tuning runs before the disable check, so a component is adjusted even when it is
			// then removed.
			if(recipe.isDisableLaserLauncher){
				Destroy(vll);
			}
		}
		//アームスイングを無効にするかどうか
		VillainArmSwing vas = villainClone.GetComponent<VillainArmSwing>();
		if(vas){
			vas.kSwingWaitTime += recipe.armSwingWaitTimeOffset;
			vas.kSwingWaitTime = Mathf.Max(0,vas.kSwingWaitTime);
			vas.kStoreWaitTime += recipe.armSwingStoreWaitTimeOffset;
			vas.kStoreWaitTime = Mathf.Max(0,vas.kStoreWaitTime);

			if(recipe.isDisableArmSwing){
				Destroy(vas);
			}
		}
		// The float behaviour can only be retuned here, not removed.
		VillainFloats vf = villainClone.GetComponent<VillainFloats>();
		if(vf){
			vf.kHeight += recipe.floatHaightOffset;
			vf.kHeight = Mathf.Max(0,vf.kHeight);
		}

		//爆弾を無効にするかどうか
		VillainBombMaker vbm = villainClone.GetComponent<VillainBombMaker>();
		if(vbm){
			vbm.kWaitTime += recipe.bombMakeWaitTimeOffset;
			vbm.kWaitTime = Mathf.Max(0,vbm.kWaitTime);
			if(recipe.isDisableBombMaker){
				Destroy(vbm);
			}
		}
		//バラを無効にするかどうか
		VillainGrowRose vgr = villainClone.GetComponent<VillainGrowRose>();
		if(vgr){
			vgr.kWaitTime += recipe.growRoseWaitTimeOffset;
			vgr.kWaitTime = Mathf.Max(0,vgr.kWaitTime);
			// The grow count is clamped the same way, so a negative offset larger than the count
			// leaves it at zero.
			vgr.simultaneousGrowNum += recipe.growRoseNumOffset;
			vgr.simultaneousGrowNum = Mathf.Max(0,vgr.simultaneousGrowNum);
			if(recipe.isDisableGrowRose){
				Destroy(vgr);
			}
		}
		// Unlike the others, harpoon settings reach every VillainDriveHarpoon in the hierarchy,
		// and disabling sets isNotThrown instead of removing the component.
		SetDriveHarpoonParam(villainClone.transform,recipe.isDisableDriveHarpoon,recipe.driveHarpoonWaitTimeOffset);


		//MissileShooter無効にするかどうか
		VillainMissileShooter vms = villainClone.GetComponent<VillainMissileShooter>();
		if(vms){
			vms.kWaitTime += recipe.missileWaitTimeOffset;
			vms.kWaitTime = Mathf.Max(0,vms.kWaitTime);
			if(recipe.isDisableMissileShooter){
				Destroy(vms);
			}
		}
		return villainClone;
	}
	/// <summary>
	/// Recurses depth-first over all descendants, giving each the same offset and flag.
	/// </summary>
	private void SetDriveHarpoonParam(Transform trans,bool disable,float waitTime){
		VillainDriveHarpoon vdh = trans.GetComponent<VillainDriveHarpoon>();
		if(vdh){
			vdh.kThrowWaitTime += waitTime;
			vdh.kThrowWaitTime = Mathf.Max(0,vdh.kThrowWaitTime);
			if(disable){
				vdh.isNotThrown = true;
			}
		}
		foreach(Transform child in trans){
			SetDriveHarpoonParam(child,disable,waitTime);
		}
	}
	/// <summary>
	/// Removes every T found on trans and on its descendants.
	/// </summary>
	private void DestroyComponentAll<T>(Transform trans) where T : MonoBehaviour
	{
		T com = trans.GetComponent<T>();
		if(com){
			Destroy(com);
		}
		foreach(Transform child in trans){
			DestroyComponentAll<T>(child);
		}
	}

}
