/*
 * Awake builds a match. It restores lives and goes back to the first stage when both life counters
 * are spent, loads the hero prefab and a villain recipe chosen by difficulty, villain and stage
 * index, and lets the recipe create villain and stage. It drops both characters onto ground inside
 * the stage's placement ranges, then wires hero, villain, stage, pose, buttons, health gauge and
 * cameras into components on this object. Each Debug selector changes one GameData index and
 * restarts through GameSystem.ReTryGame, doing nothing when the index is unchanged.
 */
using UnityEngine;

public class StageFactory : MonoBehaviour {

	public GameObject persCamera;
	public GameObject orthoCamera;

	/// <summary>
	/// The hero and villain indices from GameData must fall in 0 to 9 to pick from these arrays;
	/// the difficulty index must fall in 0 to 2.
	/// </summary>
	readonly string[] heroPrefabNames = {"Hero01","Hero02","Hero03","Hero04","Hero05","Hero06","Hero07","Hero08","Hero09","Hero10"};
	readonly string[] villainPrefabNames = {"VillainRecipe01","VillainRecipe02","VillainRecipe03","VillainRecipe04","VillainRecipe05","VillainRecipe06","VillainRecipe07","VillainRecipe08","VillainRecipe09","VillainRecipe10"};
	readonly string[] DifficultyNames = {"Easy","Normal","Hard"};

	public void DebugSelectHero(int idx)
	{
		if(GameData.Instance.heroIdx == idx) return;
		GameData.Instance.heroIdx = idx;
		gameObject.GetComponent<GameSystem>().ReTryGame();
	}
	public void DebugSelectDifficulty(int idx)
	{
		if(GameData.Instance.difficultyIdx == idx) return;
		GameData.Instance.difficultyIdx = idx;
		gameObject.GetComponent<GameSystem>().ReTryGame();
	}
	public void DebugSelectVillain(int idx)
	{
		if(GameData.Instance.villainIdx == idx) return;
		GameData.Instance.villainIdx = idx;
		gameObject.GetComponent<GameSystem>().ReTryGame();
	}
    public void DebugSelectStage(int idx){
		if (GameData.Instance.stageIdx == idx) return;
		GameData.Instance.stageIdx = idx;
		gameObject.GetComponent<GameSystem>().ReTryGame();
	}

	Vector2 GetGroundPosY(Vector2 basePos)
	{
		// Hits only layers 0 and 16. The ray starts 0.1 above the point and reaches 20 down, and
		// the hit counts only if its collider is tagged Stage; otherwise the point comes back
		// unchanged.
		int mask = (1<<0) | (1<<16);
		RaycastHit2D hit = Physics2D.Raycast(basePos + Vector2.up*0.1f, Vector2.down, 20, mask);
		if(hit.collider != null && hit.collider.gameObject.CompareTag("Stage")){
			return hit.point;
		} else {
			return basePos;
		}
	}
	void InvalidateSpriteRenderer(Transform t)
	{
		// Recursive: hides sprite renderers on all descendants of t, but not on t itself.
		foreach(Transform child in t){
			SpriteRenderer sr = child.GetComponent<SpriteRenderer>();
			if(sr){
				sr.enabled = false;
			}
			InvalidateSpriteRenderer(child);
		}
	}
	Vector2 GetHeroPosition(GameObject stage)
	{
		GameObject heroPlacementPosition = stage.transform.FindChild("HeroPlacementPosition").gameObject;
		GameObject minPos = heroPlacementPosition.transform.FindChild("HeroPlacementPositionMin").gameObject;
		GameObject maxPos = heroPlacementPosition.transform.FindChild("HeroPlacementPositionMax").gameObject;
		// Picks a uniform random point in the box between the Min and Max markers, then drops it
		// onto the stage surface below.
		Vector2 heroPos = new Vector2(Random.Range(minPos.transform.position.x,maxPos.transform.position.x),Random.Range(minPos.transform.position.y,maxPos.transform.position.y));
		Vector2 pos = GetGroundPosY(heroPos);
		GameObject.Destroy(heroPlacementPosition);
		return pos;
	}
	Vector2 GetVillainPosition(GameObject stage)
	{
		GameObject villainPlacementPosition = stage.transform.FindChild("VillainPlacementPosition").gameObject;
		GameObject minPos = villainPlacementPosition.transform.FindChild("VillainPlacementPositionMin").gameObject;
		GameObject maxPos = villainPlacementPosition.transform.FindChild("VillainPlacementPositionMax").gameObject;
		Vector2 villainPos = new Vector2(Random.Range(minPos.transform.position.x,maxPos.transform.position.x),Random.Range(minPos.transform.position.y,maxPos.transform.position.y));
		Vector2 pos = GetGroundPosY(villainPos);
		GameObject.Destroy(villainPlacementPosition);
		return pos; 
	}
	void SetHeroPose(GameObject hero, Vector2 heroPos)
	{
		//Heroポーズ設定
		GameObject heroPose = hero.GetComponent<HeroController>().HeroPoseInstantiate();
		if(heroPose)
		{
			Transform pose = heroPose.transform.GetChild(0);

			// Offsets the pose's first child by the hero position, the same way Awake offsets the
			// hero clone.
			pose.transform.position += new Vector3(heroPos.x,heroPos.y);

			//heroの下に表示しているフキダシの非表示
			InvalidateSpriteRenderer(heroPose.transform);
			//ポーズ系を再度セット
			HeroPoseSetter heroPoseSetter = GetComponent<HeroPoseSetter>();
			heroPoseSetter.hero = hero;
			heroPoseSetter.heroPose = heroPose;
		}
	}
	void SetGameSystem(GameObject hero, GameObject villain, GameObject stage)
	{
		GameSystem gs = gameObject.GetComponent<GameSystem>();
		gs.hero = hero;
		gs.villain = villain;
		gs.stage = stage;
	}
	void SetHeroControlButtonBridge(GameObject hero)
	{
		HeroControlButtonBridge hcbb = gameObject.GetComponent<HeroControlButtonBridge>();
		HeroControlUnit[] hcus = hero.GetComponents<HeroControlUnit>();
		// Only components on the hero root object are registered, not those on its children.
		for(int i = 0 ; i < hcus.Length ; i++) hcbb.heroControlUnit.Add(hcus[i]);
	}
	void SetVillain(GameObject hero, GameObject villain)
	{
		VillainController villainController = villain.GetComponent<VillainController>();
		villainController.hero = hero;

		VillainHealthGaugeController vhgc = gameObject.GetComponent<VillainHealthGaugeController>();
		vhgc.villain = villain;
	}
	void SetCamera(GameObject hero, GameObject villain, GameObject stage)
	{
		//Camera設定 CenterPositionにHeroとVillainを設定し、その中央をCameraが追従する
		GameObject cameraCP = stage.transform.FindChild("CenterPosition").gameObject;
		MoveCenterPosition moveCenterPosition = cameraCP.GetComponent<MoveCenterPosition>();
		moveCenterPosition.target1 = hero;
		moveCenterPosition.target2 = villain;
		moveCenterPosition.orthoCamera = orthoCamera;

		CameraZoom cp = cameraCP.GetComponent<CameraZoom>();
		cp.gameCamera = orthoCamera;

		SmoothFollowTarget persCameraSFT = persCamera.GetComponent<SmoothFollowTarget>();
		persCameraSFT.enabled = true;
		persCameraSFT.target = moveCenterPosition.transform;

		SmoothFollowTarget orthoCameraSFT = orthoCamera.GetComponent<SmoothFollowTarget>();
		orthoCameraSFT.enabled = true;
		orthoCameraSFT.target = moveCenterPosition.transform;

		GameSystem gs = gameObject.GetComponent<GameSystem>();
		gs.moveCenterPosition = moveCenterPosition;
		
	}

	void Awake () {		
		// Lives are reset and play returns to the first stage only when both the trial and the
		// normal counters are at or below zero.
		if(GameData.Instance.trialRemainingLives <= 0 && GameData.Instance.remainingLives <= 0){
			GameData.Instance.ResetRemainingLivesValue();
			GameData.Instance.stageIdx = 0;
		}

		int heroIndex = GameData.Instance.GetHeroIndex(GameData.Instance.heroIdx);
		GameObject hero = (GameObject)Resources.Load("LimpHero/Prefabs/Hero/" + heroPrefabNames[heroIndex]);
		GameObject heroClone = Instantiate(hero);
		heroClone.name = hero.name;
		GameUtil.DisableAutoConfigureConnectedAnchor(heroClone.transform);

		int villainIndex = GameData.Instance.GetVillainIndex(GameData.Instance.villainIdx);
		//Stageを選定するだけのStageIdx(初期値0)に1を追加した数を使ってStage情報を元にステージを読み込む
		int stageIdx = GameData.Instance.stageIdx+1;
		int diffIdx = GameData.Instance.difficultyIdx;
		// Example: difficulty 1, villain index 2 and stage index 0 load
		// LimpHero/Prefabs/VillainRecipe/Normal/VillainRecipe03_01, with the stage number padded
		// to two digits.
		string strRes = "LimpHero/Prefabs/VillainRecipe/"+DifficultyNames[diffIdx]+"/"+ villainPrefabNames[villainIndex]+"_"+stageIdx.ToString("00");
		GameObject villainRecipePrefab = (GameObject)Resources.Load(strRes);
		VillainRecipe villainRecipe = villainRecipePrefab.GetComponent<VillainRecipe>();
		GameObject villain = villainRecipe.InstantiateVillain();
		GameObject stage = villainRecipe.InstantiateStage();
		GameUtil.DisableAutoConfigureConnectedAnchor(villain.transform);

		Vector2 heroPos = GetHeroPosition(stage);
		// Added to the prefab's own position rather than replacing it, so any offset in the prefab
		// is kept.
		heroClone.transform.position += new Vector3(heroPos.x,heroPos.y);

		Vector2 villainPos = GetVillainPosition(stage);
		// Translate with no Space argument moves along the villain's own axes.
		villain.transform.Translate(villainPos);

		// Must run after the hero position is known, because the pose copy is offset by it.
		SetHeroPose(heroClone, heroPos);
		
		// HeroにVillainをセット
		HeroController heroCtrl = heroClone.GetComponent<HeroController>();
		heroCtrl.villain = villain;

		SetGameSystem(heroClone,villain, stage);
		
        //HeroControlButtonBridgeとHeroにあるHeroControlUnitコンポーネントとの紐つけ。
		SetHeroControlButtonBridge(heroClone);
		SetVillain(heroClone, villain);
		SetCamera(heroClone, villain, stage);
	}
}
