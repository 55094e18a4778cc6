/*
 * Drives the records screen. On start it shows the first hero's icon and name, builds one scroll
 * row per villain, and sets each row's round frames from GetVillainDestroyed for the selected
 * hero. Next and Prev change the shared selectHeroIdx, then refresh the icon, the name and the
 * frames together. Rows are built only once in Start and afterwards only toggled, so
 * UpdateScrollContentItem depends on the rows already existing in villain order. Every frame the
 * play time and death count labels are rewritten.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordsSceneValueSetter : MonoBehaviour
{
    /// <summary>
    /// Rewritten every frame by Update, so the label stays current while the scene is open.
    /// </summary>
    public Text timeCounterText;
    public Text deathCounterText;
    public GameObject scrollContent;
    /// <summary>
    /// Row prefab cloned once per villain. It needs a RecordVillainIcon child and EasyFrame,
    /// NormalFrame and HardFrame children. Each of the three holds kStageMax round frames with
    /// FrameOn and FrameOff children, because the lookups below use those names.
    /// </summary>
    public GameObject scrollContentItem;
    public GameObject heroIconRoot;
    public GameObject heroNameRoot;

    // タッチしている要素が保持するオブジェクト
    private GameObject currentHeroIcon;
    /// <summary>
    /// The pooled objects now on screen, kept so the next hero switch can hide them before it shows
    /// the new ones.
    /// </summary>
    private GameObject currentHeroName;

    // 現在選択中のヒーローインデックス
    private int selectHeroIdx;

    // アイコン用のリソースパス
    private readonly string[] heroNameIconName = {
        "HeroName01", "HeroName02", "HeroName03", "HeroName04", "HeroName05",
        "HeroName06", "HeroName07", "HeroName08", "HeroName09", "HeroName10"
    };
    /// <summary>
    /// Indexed by GameData.GetHeroIndex of the selected index, not by selectHeroIdx directly.
    /// villainIconName is indexed the same way through GetVillainIndex.
    /// </summary>
    private readonly string[] heroIconName = {
        "RecordsHeroIcon01", "RecordsHeroIcon02", "RecordsHeroIcon03", "RecordsHeroIcon04", "RecordsHeroIcon05",
        "RecordsHeroIcon06", "RecordsHeroIcon07", "RecordsHeroIcon08", "RecordsHeroIcon09", "RecordsHeroIcon10"
    };
    private readonly string[] villainIconName = {
        "RecordVillainIcon01", "RecordVillainIcon02", "RecordVillainIcon03", "RecordVillainIcon04", "RecordVillainIcon05",
        "RecordVillainIcon06", "RecordVillainIcon07", "RecordVillainIcon08", "RecordVillainIcon09", "RecordVillainIcon10",
    };

    // プーリング用の集合
    private GameObjectPool heroIconPool = new GameObjectPool();
    /// <summary>
    /// Icons and names draw from separate pools, and GetObjectForPool is given the prefab to draw
    /// from.
    /// </summary>
    private GameObjectPool heroNamePool = new GameObjectPool();

    /// <summary>
    /// Advances to the next hero and wraps to 0 once the index reaches GameData.kHeroValidNum, so
    /// from kHeroValidNum-1 it goes to 0. Icon, name and round frames are refreshed together so
    /// they always show the same hero.
    /// </summary>
    public void Next()
    {
        selectHeroIdx += 1;
        if (selectHeroIdx >= GameData.kHeroValidNum) {
            selectHeroIdx = 0;
        }
        SetHeroIcon(selectHeroIdx);
        SetHeroName(selectHeroIdx);
        UpdateScrollContentItem();
    }

    /// <summary>
    /// Steps back one hero and refreshes the same three views as Next.
    /// </summary>
    public void Prev()
    {
        selectHeroIdx -= 1;
        if (selectHeroIdx < 0)
        {
            selectHeroIdx = 4;
        }
        SetHeroIcon(selectHeroIdx);
        SetHeroName(selectHeroIdx);
        UpdateScrollContentItem();
    }

    private void SetTimeCountText()
    {
        // Adds the stored play time to the time ElapsedTimeManager reports for the running
        // session, then formats the sum with GameUtil.SecToTimeString.
        double currentTime = GameData.Instance.playTime + ElapsedTimeManager.Instance.GetTime();
        timeCounterText.text = GameUtil.SecToTimeString(currentTime);
    }


    // 死亡回数更新
    private void SetDeathCountText()
    {
        // N0 groups the digits and drops decimals, so 12345 becomes "12,345" under an English
        // culture; the separator follows the current culture.
        deathCounterText.text = GameData.Instance.deathCount.ToString("N0");
    }

    // ヒーロアイコン更新
    private void SetHeroIcon(int idx)
    {
        // Null only on the first call from Start. After that the old icon is hidden so just one
        // stays visible under heroIconRoot.
        if (currentHeroIcon != null)
        {
            currentHeroIcon.SetActive(false); // 捕らえていた要素を念のため非表示に
        }
        // The path is the icon folder plus the name chosen through GetHeroIndex, loaded again on
        // every call.
        GameObject original = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/RecordsHeroIcon/" + heroIconName[GameData.Instance.GetHeroIndex(idx)]);
        currentHeroIcon = heroIconPool.GetObjectForPool(original);
        // SetParent keeps the world position by default, so local position and scale are reset
        // afterwards to sit the icon exactly on the root.
        currentHeroIcon.transform.SetParent(heroIconRoot.transform);
        currentHeroIcon.transform.localPosition = Vector3.zero;
        currentHeroIcon.transform.localScale = Vector3.one;
        currentHeroIcon.SetActive(true); // プールから捕まえてきた要素を表示
    }

    // ヒーロ名更新
    private void SetHeroName(int idx)
    {
        // Same hide-then-show steps as SetHeroIcon, using the name pool and heroNameRoot.
        if (currentHeroName != null)
        {
            currentHeroName.SetActive(false); // 捕らえていた要素を念のため非表示に
        }
        GameObject original = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/HeroNameIcon/" + heroNameIconName[GameData.Instance.GetHeroIndex(idx)]);
        currentHeroName = heroNamePool.GetObjectForPool(original);
        currentHeroName.transform.SetParent(heroNameRoot.transform);
        currentHeroName.transform.localPosition = Vector3.zero;
        currentHeroName.transform.localScale = Vector3.one;
        currentHeroName.SetActive(true); // プールから捕まえてきた要素を表示
    }

    // 各難易度の項目をスクロール要素に追加
    private void AddScrollContentItem()
    {
        // Runs once from Start. Rows are appended to scrollContent in villain order, which
        // UpdateScrollContentItem relies on when it reads child i as villain i.
        for (int villainIdx = 0; villainIdx < GameData.kVillainValidNum; ++villainIdx)
        {
            GameObject scrollItem = (GameObject)GameObject.Instantiate(scrollContentItem);
            scrollItem.transform.SetParent(scrollContent.transform);
            scrollItem.transform.localPosition = Vector3.zero;
            scrollItem.transform.localScale = Vector3.one;
            // Instantiate adds a (Clone) suffix to the name; copying the prefab name removes it.
            scrollItem.name = scrollContentItem.name;

            // ヴィランアイコン追加
            GameObject parentRootVillain = scrollItem.transform.FindChild("RecordVillainIcon").gameObject;

            // Villain icons are instantiated directly, without a pool, and placed under the row's
            // RecordVillainIcon child.
            GameObject originalVillain = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/RecordsVillainIcon/" + villainIconName[GameData.Instance.GetVillainIndex(villainIdx)]);
            GameObject adVillain = (GameObject)GameObject.Instantiate(originalVillain);
            adVillain.transform.SetParent(parentRootVillain.transform);
            adVillain.transform.localPosition = Vector3.zero;
            adVillain.transform.localScale = Vector3.one;
            adVillain.name = originalVillain.name;
        }
    }

    // フレームのアクティブ状態を設定
    private void SetScrollContentItemFrameActive(Transform frameRoot, bool isOn)
    {
        // Each round frame shows exactly one child: FrameOn when isOn, otherwise FrameOff.
        // FindChild returns null for a missing name, and .gameObject then throws.
        GameObject frameOn = frameRoot.FindChild("FrameOn").gameObject;
        GameObject frameOff = frameRoot.FindChild("FrameOff").gameObject;
        frameOn.SetActive(isOn);
        frameOff.SetActive(!isOn);
    }


    // スクロール要素内の項目を更新
    private void UpdateScrollContentItem()
    {
        for (int villainIdx = 0; villainIdx < GameData.kVillainValidNum; ++villainIdx)
        {
            // Assumes scrollContent has no children ahead of the rows made in
            // AddScrollContentItem.
            GameObject item = scrollContent.transform.GetChild(villainIdx).gameObject;

            // EASY
            GameObject easyFrame = item.transform.FindChild("EasyFrame").gameObject;
            for (int roundIdx = 0; roundIdx < GameData.kStageMax; ++roundIdx)
            {
                // The second argument is the difficulty: 0 here, 1 for NormalFrame and 2 for
                // HardFrame. Round frames are matched to rounds by child order.
                SetScrollContentItemFrameActive(easyFrame.transform.GetChild(roundIdx), GameData.Instance.GetVillainDestroyed(this.selectHeroIdx, 0, villainIdx, roundIdx));
            }

            // NORMAL
            GameObject normalFrame = item.transform.FindChild("NormalFrame").gameObject;
            for (int roundIdx = 0; roundIdx < GameData.kStageMax; ++roundIdx)
            {
                SetScrollContentItemFrameActive(normalFrame.transform.GetChild(roundIdx), GameData.Instance.GetVillainDestroyed(this.selectHeroIdx, 1, villainIdx, roundIdx));
            }

            // HARD
            GameObject hardFrame = item.transform.FindChild("HardFrame").gameObject;
            for (int roundIdx = 0; roundIdx < GameData.kStageMax; ++roundIdx)
            {
                SetScrollContentItemFrameActive(hardFrame.transform.GetChild(roundIdx), GameData.Instance.GetVillainDestroyed(this.selectHeroIdx, 2, villainIdx, roundIdx));
            }
        }
    }


    /// <summary>
    /// Order matters here: the rows must exist before UpdateScrollContentItem reads them.
    /// </summary>
    private void Start()
    {
        // ヒーロ初期化
        selectHeroIdx = 0;
        SetHeroIcon(selectHeroIdx);
        SetHeroName(selectHeroIdx);

        // ヴィラン情報初期化
        AddScrollContentItem();
        UpdateScrollContentItem();
    }

    /// <summary>
    /// Both labels are refreshed every frame so the elapsed time keeps ticking on screen.
    /// </summary>
    private void Update()
    {
        SetTimeCountText();
        SetDeathCountText();
    }
}
