/*
 * Holds game-wide settings and progress as a singleton that persists across scenes. Most
 * properties and accessors read or write a field of the save data object obtained through the
 * SaveLoadManager on the same GameObject; only the first-battle and movie-reward flags live in
 * this component alone. Per-hero and per-villain flags sit in flat arrays at computed offsets, and
 * out-of-range arguments are silently rejected. Awake keeps only the first instance and seeds
 * first-launch defaults. SaveDataSave calls the manager's Save, and SaveDataDelete calls Delete
 * and then reruns the first-launch check.
 */
using UnityEngine;

/// <summary>
/// ゲーム内のデータ管理
/// </summary>
public class GameData : MonoBehaviour
{
    public enum LanguageType : int
    {
        None,
        Ja,
        En,
        Zh_Hans,
        Zh_Hant,
        Fr,
        De,
        It,
        Es,
        Pt,
        Ko,
        Ru,
        Ar,
    }

    /// <summary>
    /// Indexed by the numeric value of LanguageType, so the two lists must keep the same order;
    /// adding a language means adding it to both.
    /// </summary>
    static readonly string[] LanguageStr =
    {
        "none",
        "ja",
        "en",
        "zh-Hans",
        "zh-Hant",
        "fr",
        "de",
        "it",
        "es",
        "pt",
        "ko",
        "ru",
        "ar",
    };

    /// <summary>
    /// 難易度数
    /// </summary>
    public const int kDifficultyNum = 3;
    /// <summary>
    /// ヒーロー最大数
    /// </summary>
    public const int kHeroMax = 30;
    /// <summary>
    /// 悪役最大数
    /// </summary>
    public const int kVillainMax = 30;
    /// <summary>
    /// 悪の組織数
    /// </summary>
    public const int kStageMax = 5;
    /// <summary>
    /// ヒーローの有効数
    /// </summary>
    public const int kHeroValidNum = 5;
    /// <summary>
    /// 悪役の有効数
    /// </summary>
    public const int kVillainValidNum = 5;
    /// <summary>
    /// 残機の最大数
    /// </summary>
    public const int kRemainingLivesMax = 5;

    /// <summary>
    /// 初回プレゼンテーション残り跳躍数
    /// </summary>
    public const int kHeroPresentationWaitCountFirst = 15;
    /// <summary>
    /// 通常時プレゼンテーション残り跳躍数
    /// </summary>
    public const int kHeroPresentationWaitCount = 20;

    /// <summary>
    /// ヒーロープレゼンテーション　次に登場するヒーローの遅延数
    /// </summary>
    public const int kHeroPresentationPickUpIndexShift = 2;

    /// <summary>
    /// Set by the first Awake to run. Later copies destroy their GameObject, so callers such as
    /// GameDataSetter reach the data through this property.
    /// </summary>
    public static GameData Instance { get; private set; }

    /// <summary>
    /// セーブ＆ロードマネージャー
    /// </summary>
    SaveLoadManager saveLoadManager;
    /// <summary>
    /// 最初のバトルか?
    /// </summary>
    bool m_firstBattle;
    /// <summary>
    /// 動画報酬の再生中か?
    /// </summary>
    bool m_movieRewardPlaying;

    /// <summary>
    /// ヒーロー対照テーブル
    /// </summary>
    readonly int[] kHeroIndexTable = new int[]
    {
        0,
        1,
        2,
        3,
        8,
        9,
        7,
        6,
        4,
        5
    };
    /// <summary>
    /// 悪役対照テーブル
    /// </summary>
    readonly int[] kVillainIndexTable = new int[]
    {
        0,
        1,
        3,
        5,
        4,
        6,
        7,
        2,
        8,
        9
    };

    /// <summary>
    /// トライアルヒーローのインデックステーブル
    /// </summary>
    readonly int[] kTrialHeroIndexTable = new int[]
    {
        1, // キキュー
        2, // シープリンセス,
    };
    /// <summary>
    /// 登場するヒーローのインデックステーブル
    /// </summary>
    readonly int[] kPickUpHeroIndexTable = new int[]
    {
        1, // キキュー
        2, // シープリンセス,
        3, // ロボボ.
        4, // くーる.
    };

    /// <summary>
    /// プレイ時間最大値
    /// </summary>
    readonly double kPlayTimeMax = (double)60 * 60 * 10000; // 10000時間
    /// <summary>
    /// 死亡数最大値
    /// </summary>
    readonly int kDeathCountMax = 9999999;
    /// <summary>
    /// ゲーム回数最大値
    /// </summary>
    readonly int kPlayCountMax = 9999999;

    // 選択したステージのインデックス.
    public int stageIdx { 
        // Like the other save-backed properties, this reads the object returned by GetSaveData on
        // every access. A setter changes only that object; nothing here writes it out until
        // SaveDataSave is called.
        get { return GetSaveLoadManager().GetSaveData.stageIdx; }
        set { GetSaveLoadManager().GetSaveData.stageIdx = value; }
    }
    // 選択したヒーローのインデックス.
    public int heroIdx {
        get { return GetSaveLoadManager().GetSaveData.heroIdx; }
        set { GetSaveLoadManager().GetSaveData.heroIdx = value; }
    }
    // 選んだ悪役のインデックス.
    public int villainIdx { 
        get { return GetSaveLoadManager().GetSaveData.villainIdx; }
        set { GetSaveLoadManager().GetSaveData.villainIdx = value; }
    }
    // 難易度のインデックス.
    public int difficultyIdx {
        get { return GetSaveLoadManager().GetSaveData.difficultyIdx; }
        set { GetSaveLoadManager().GetSaveData.difficultyIdx = value; }
    }
    // 最初のバトルか?
    public bool firstBattle {
        // Kept in memory only; ResetValue sets it to true on each launch and after a save
        // deletion.
        get { return m_firstBattle; }
        set { m_firstBattle = value; }
    }
    // 残機の数値.
    public int remainingLives {
        get { return GetSaveLoadManager().GetSaveData.remainingLives; }
        set { GetSaveLoadManager().GetSaveData.remainingLives = value; }
    }
    // 表示していたHeroIndex.
    public int backupHeroIdx {
        get { return GetSaveLoadManager().GetSaveData.backupHeroIdx; }
        set { GetSaveLoadManager().GetSaveData.backupHeroIdx = value; }
    }
    // トライアル版残機
    public int trialRemainingLives {
        get { return GetSaveLoadManager().GetSaveData.trialRemainingLives; }
        set { GetSaveLoadManager().GetSaveData.trialRemainingLives = value; }
    }
    // 動画報酬の再生中か?
    public bool movieRewardPlaying {
        get { return m_movieRewardPlaying; }
        set { m_movieRewardPlaying = value; }
    }

    // ヒーロープレゼンテーション前　残り跳躍数
    public int heroPresentationWaitCount
    {
        get { return GetSaveLoadManager().GetSaveData.heroPresentationWaitCount; }
        set { GetSaveLoadManager().GetSaveData.heroPresentationWaitCount = value; }
    }

    // ヒーロープレゼンテーションはトライアルヒーローをプレゼンテーションするか
    public bool heroPresentationTrial
    {
        get { return GetSaveLoadManager().GetSaveData.heroPresentationTrial; }
        set { GetSaveLoadManager().GetSaveData.heroPresentationTrial = value; }
    }
    // ヒーロープレゼンテーション　トライアルヒーローのプレゼンテーションインデックス
    public int heroPresentationTrialIndex
    {
        get { return GetSaveLoadManager().GetSaveData.heroPresentationTrialIndex; }
        set { GetSaveLoadManager().GetSaveData.heroPresentationTrialIndex = value; }
    }
    // ヒーロープレゼンテーション　登場するヒーローのプレゼンテーションインデックス
    public int heroPresentationPickUpIndex
    {
        get { return GetSaveLoadManager().GetSaveData.heroPresentationPickUpIndex; }
        set { GetSaveLoadManager().GetSaveData.heroPresentationPickUpIndex = value; }
    }

    // 広告を見ない購入.
    public bool removeADS {
        get { return GetSaveLoadManager().GetSaveData.removeADS; }
        set { GetSaveLoadManager().GetSaveData.removeADS = value; }
    }
    // レビュー依頼済み
    public bool neverDemandedReview {
        get { return GetSaveLoadManager().GetSaveData.neverDemandedReview; }
        set { GetSaveLoadManager().GetSaveData.neverDemandedReview = value; }
    }
    // サウンドのオンオフ.
    public bool enableSound {
        get { return GetSaveLoadManager().GetSaveData.enableSound; }
        set { GetSaveLoadManager().GetSaveData.enableSound = value; }
    }
    // プッシュのオンオフ
    public bool enableNotify {
        get { return GetSaveLoadManager().GetSaveData.enableNotify; }
        set { GetSaveLoadManager().GetSaveData.enableNotify = value; }
    }

    public bool GetHeroUnLock(int heroIdx)
    {
        // Only the first kHeroValidNum (5) heroes are accepted; any other index, such as 5 or -1,
        // reads as locked.
        if (heroIdx < 0 || heroIdx >= kHeroValidNum)
        {
            return false;
        }

        return GetSaveLoadManager().GetSaveData.heroUnLock[heroIdx];
    }

    public void SetHeroUnLock(int heroIdx, bool value)
    {
        // Out-of-range writes are dropped without error, like those of the other setters below.
        if (heroIdx < 0 || heroIdx >= kHeroValidNum)
        {
            return;
        }

        GetSaveLoadManager().GetSaveData.heroUnLock[heroIdx] = value;
    }

    public bool GetVillainUnLock(int difficulty, int villainIdx)
    {
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return false;
        }
        if (villainIdx < 0 || villainIdx >= kVillainValidNum)
        {
            return false;
        }

        // Flags are laid out with kVillainMax (30) slots per difficulty: difficulty 2 and villain
        // 3 give 2*30+3 = 63.
        int index = difficulty * kVillainMax + villainIdx;

        return GetSaveLoadManager().GetSaveData.villainUnLock[index];
    }

    public void SetVillainUnLock(int difficulty, int villainIdx, bool value)
    {
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return;
        }
        if (villainIdx < 0 || villainIdx >= kVillainValidNum)
        {
            return;
        }

        int index = difficulty * kVillainMax + villainIdx;
        GetSaveLoadManager().GetSaveData.villainUnLock[index] = value;
    }

    public bool GetVillainUnLockNoValidCheck(int difficulty, int villainIdx)
    {
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return false;
        }
        // This variant accepts any villain slot below kVillainMax, 0 to 29, rather than only the
        // first five.
        if (villainIdx < 0 || villainIdx >= kVillainMax)
        {
            return false;
        }

        int index = difficulty * kVillainMax + villainIdx;

        return GetSaveLoadManager().GetSaveData.villainUnLock[index];
    }

    public void SetVillainUnLockNoValidCheck(int difficulty, int villainIdx, bool value)
    {
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return;
        }
        if (villainIdx < 0 || villainIdx >= kVillainMax)
        {
            return;
        }

        int index = difficulty * kVillainMax + villainIdx;
        GetSaveLoadManager().GetSaveData.villainUnLock[index] = value;
    }

    public bool GetVillainAllStageCleared(int difficulty, int villainIdx)
    {
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return false;
        }
        if (villainIdx < 0 || villainIdx >= kVillainValidNum)
        {
            return false;
        }

        int index = difficulty * kVillainMax + villainIdx;
        return GetSaveLoadManager().GetSaveData.villainAllStageCleared[index];
    }

    public void SetVillainAllStageCleared(int difficulty, int villainIdx, bool value)
    {
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return;
        }
        if (villainIdx < 0 || villainIdx >= kVillainValidNum)
        {
            return;
        }

        int index = difficulty * kVillainMax + villainIdx;
        GetSaveLoadManager().GetSaveData.villainAllStageCleared[index] = value;
    }

    public bool GetVillainDestroyed(int heroIdx, int difficulty, int villainIdx, int stageIdx)
    {
        if (heroIdx < 0 || heroIdx >= kHeroValidNum)
        {
            return false;
        }
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return false;
        }
        if (villainIdx < 0 || villainIdx >= kVillainValidNum)
        {
            return false;
        }
        if (stageIdx < 0 || stageIdx >= kStageMax)
        {
            return false;
        }

        // A four-level row-major offset with strides 450 (3*30*5), 150 (30*5) and 5: hero 1,
        // difficulty 2, villain 3 and stage 4 give 450+300+15+4 = 769.
        int index =
            heroIdx * kDifficultyNum * kVillainMax * kStageMax +
            difficulty * kVillainMax * kStageMax +
            villainIdx * kStageMax +
            stageIdx;

        return GetSaveLoadManager().GetSaveData.villainDestroyed[index];
    }

    public void SetVillainDestroyed(int heroIdx, int difficulty, int villainIdx, int stageIdx, bool value)
    {
        if (heroIdx < 0 || heroIdx >= kHeroValidNum)
        {
            return;
        }
        if (difficulty < 0 || difficulty >= kDifficultyNum)
        {
            return;
        }
        if (villainIdx < 0 || villainIdx >= kVillainValidNum)
        {
            return;
        }
        if (stageIdx < 0 || stageIdx >= kStageMax)
        {
            return;
        }

        int index =
            heroIdx * kDifficultyNum * kVillainMax * kStageMax +
            difficulty * kVillainMax * kStageMax +
            villainIdx * kStageMax +
            stageIdx;

        GetSaveLoadManager().GetSaveData.villainDestroyed[index] = value;
    }

    // 累計プレイ時間.
    public double playTime {
        get { return GetSaveLoadManager().GetSaveData.playTime; }
        // Capped at kPlayTimeMax, 60*60*10000 = 36,000,000, with no lower bound.
        set { GetSaveLoadManager().GetSaveData.playTime = System.Math.Min(value, kPlayTimeMax); }
    }
    // ゲーム進行開始日時.
    public long startDateTime {
        get { return GetSaveLoadManager().GetSaveData.startDateTime; }
        set { GetSaveLoadManager().GetSaveData.startDateTime = value; }
    }
    // 累計死亡回数.
    public int deathCount {
        get { return GetSaveLoadManager().GetSaveData.deathCount; }
        // Larger values store the cap kDeathCountMax, 9,999,999, instead.
        set { GetSaveLoadManager().GetSaveData.deathCount = System.Math.Min(value, kDeathCountMax); }
    }
    // 累計ゲーム回数.
    public int playCount {
        get { return GetSaveLoadManager().GetSaveData.playCount; }
        // Capped the same way at kPlayCountMax, 9,999,999.
        set { GetSaveLoadManager().GetSaveData.playCount = System.Math.Min(value, kPlayCountMax); }
    }

    /// <summary>
    /// 言語
    /// </summary>
    public LanguageType language
    {
        // Stored as a plain int, so 0 reads back as None, which makes GetLanguage fall back to the
        // system language.
        set { GetSaveLoadManager().GetSaveData.language = (int)value; }
        get { return (LanguageType)GetSaveLoadManager().GetSaveData.language; }
    }

    public void ResetRemainingLivesValue()
    {
        // Refills lives to kRemainingLivesMax, which is 5.
        remainingLives  = kRemainingLivesMax;   // 残機のリセット.
    }

    /// <summary>
    /// 値のリセット
    /// </summary>
    void ResetValue()
    {
        // 一時的なリセット変数
        m_firstBattle = true;
        // These in-memory flags reset on every Awake and every save deletion. The block below runs
        // only while the save data's initialized flag is false.
        m_movieRewardPlaying = false;

        // 最初のゲーム起動
        if(!GetSaveLoadManager().GetSaveData.initialized)
        {
            ResetRemainingLivesValue();

            // On first launch, hero 0 and villain 0 on difficulty 0 are unlocked, the presentation
            // countdown starts at 15, alternation begins on the trial side and the pick-up cursor
            // starts at slot 2.
            SetHeroUnLock(0, true);
            SetVillainUnLock(0, 0, true);
            heroPresentationWaitCount = kHeroPresentationWaitCountFirst;
            heroPresentationTrial = true;
            heroPresentationPickUpIndex = kHeroPresentationPickUpIndexShift;
            enableSound = true;
            enableNotify = true;

            // Marking the data initialized stops this block from running on later launches with
            // the same data. startDateTime stores DateTime.Now as a ToBinary long.
            GetSaveLoadManager().GetSaveData.initialized = true;
            startDateTime = System.DateTime.Now.ToBinary();     // ゲーム進行開始日時.
        }
    }

    /// <summary>
    /// セーブデータ保存
    /// </summary>
    public void SaveDataSave()
    {
        GetSaveLoadManager().Save();
    }

    /// <summary>
    /// セーブデータ削除
    /// </summary>
    public void SaveDataDelete()
    {
        GetSaveLoadManager().Delete();
        // ResetValue runs after Delete, so the first-launch branch can run again if the save data
        // now reports uninitialized.
        ResetValue();
    }

    public SaveLoadManager GetSaveLoadManager()
    {
        // Uses Unity's null check; the manager is looked up on this GameObject the first time it
        // is needed and cached, so properties also work when first used from Awake.
        if(!saveLoadManager)
        {
            saveLoadManager = GetComponent<SaveLoadManager>();
        }
        return saveLoadManager;
    }

	/// <summary>
    /// ヒーロー取得
    /// </summary>
	/// <param name="idx">Index.</param>
	public int GetHeroIndex(int idx)
	{
        // idx must be 0 to 9, or the array access throws; for example GetHeroIndex(4) returns 8.
        return kHeroIndexTable[idx];
	}
    /// <summary>
    /// 悪役取得.
    /// </summary>
	/// <param name="idx">Index.</param>
	public int GetVillainIndex(int idx)
	{
        // idx must be 0 to 9, or the array access throws; for example GetVillainIndex(2) returns
        // 3.
        return kVillainIndexTable[idx];
	}

    /// <summary>
    /// ヒーロープレゼンテーション　次のヒーローまで
    /// </summary>
    public void WaitHeroPresentation()
    {
        // Decrements and floors at 0: from 1 it becomes 0, and further calls keep it at 0 until
        // ResetHeroPresentation sets it to 20.
        heroPresentationWaitCount--;  // 減らす.
        if(heroPresentationWaitCount <= 0)
        {
            heroPresentationWaitCount = 0;
        }
    }

    /// <summary>
    /// ヒーロープレゼンテーション跳躍回数リセット
    /// </summary>
    public void ResetHeroPresentation()
    {
        // Later countdowns use kHeroPresentationWaitCount (20), while new save data starts at 15.
        heroPresentationWaitCount = GameData.kHeroPresentationWaitCount;
    }

    /// <summary>
    /// ヒーロープレゼンテーション　トライアルヒーローの　交互に出現を継続する
    /// </summary>
    public bool IsHeroPresentationTrial()
    {
        // Returns the stored flag and flips it, so successive calls give true, false, true and so
        // on; because the flag is in the save data, the alternation carries across sessions once
        // saved.
        bool bTrial = heroPresentationTrial;
        heroPresentationTrial = !heroPresentationTrial;

        return bTrial;
    }

    /// <summary>
    /// トライアルヒーローのプレゼン対象が存在するか.
    /// </summary>
    /// <returns></returns>
    public bool IsExistTrialHero()
    {
        // True when any trial hero is still locked; with heroes 1 and 2 both unlocked it returns
        // false.
        for (int i = 0; i < kTrialHeroIndexTable.Length; ++i)
        {
            int idx = kTrialHeroIndexTable[i];
            if (Instance.GetHeroUnLock(idx) == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// トライアルヒーローのプレゼンテーション　インデックスを返す
    /// </summary>
    public int GetHeroPresentationTrialIndex()
    {
        // Round-robin from the saved cursor, visiting each table entry at most once and returning
        // -1 when all are unlocked. With cursor 0, hero 1 unlocked and hero 2 locked, it reads 1
        // and skips it, then reads 2 and returns it, leaving the cursor wrapped to 0.
        int idx = -1;
        for (int i = 0; i < kTrialHeroIndexTable.Length; ++i)
        {
            // The saved cursor is used unchecked, so it must stay below the table length; the wrap
            // below keeps it there.
            int idxTable = kTrialHeroIndexTable[heroPresentationTrialIndex];

            // 次の表示用
            ++heroPresentationTrialIndex;
            if (heroPresentationTrialIndex >= kTrialHeroIndexTable.Length)
            {
                heroPresentationTrialIndex = 0;
            }

            if (Instance.GetHeroUnLock(idxTable) == false)
            {
                idx = idxTable;
                break;
            }
        }

        return idx;
    }

    /// <summary>
    /// 登場するヒーローのプレゼン対象が存在するか
    /// </summary>
    /// <returns></returns>
    public bool IsExistPickUpHero()
    {
        for (int i = 0; i < kPickUpHeroIndexTable.Length; ++i)
        {
            int idx = kPickUpHeroIndexTable[i];
            if (Instance.GetHeroUnLock(idx) == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 登場するヒーローのプレゼンテーション　インデックスを返す
    /// </summary>
    public int GetHeroPresentationPickUpIndex()
    {
        int idx = -1;
        for (int i = 0; i < kPickUpHeroIndexTable.Length; ++i)
        {
            // Starts from the saved cursor, which new save data sets to 2, so the first pick tries
            // hero 3, then 4, 1 and 2.
            int idxTable = kPickUpHeroIndexTable[heroPresentationPickUpIndex];

            // 次の表示用
            ++heroPresentationPickUpIndex;
            if (heroPresentationPickUpIndex >= kPickUpHeroIndexTable.Length)
            {
                heroPresentationPickUpIndex = 0;
            }

            if (Instance.GetHeroUnLock(idxTable) == false)
            {
                idx = idxTable;
                break;
            }
        }

        return idx;
    }

    /// <summary>
    /// システム言語の取得.
    /// </summary>
    /// <returns></returns>
    static LanguageType GetSystemLanguage()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;
        switch (systemLanguage)
        {
            case SystemLanguage.Japanese:    return LanguageType.Ja;
            case SystemLanguage.ChineseSimplified:     return LanguageType.Zh_Hans;
            case SystemLanguage.ChineseTraditional:    return LanguageType.Zh_Hant;
            case SystemLanguage.French:      return LanguageType.Fr;
            case SystemLanguage.German:      return LanguageType.De;
            case SystemLanguage.Italian:     return LanguageType.It;
            case SystemLanguage.Spanish:     return LanguageType.Es;
            case SystemLanguage.Portuguese:  return LanguageType.Pt;
            case SystemLanguage.Korean:      return LanguageType.Ko;
            case SystemLanguage.Russian:     return LanguageType.Ru;
            case SystemLanguage.Arabic:      return LanguageType.Ar;
            // Any system language not listed, English included, maps to En.
            default:                         return LanguageType.En;
        }
    }

    public LanguageType GetLanguage()
    {
        if (language == LanguageType.None)
        {
            return GetSystemLanguage();
        }
        else
        {
            return language;
        }
    }

    public string GetLanguageStr()
    {
        // GetLanguage never yields None, so the "none" entry is not read through this path.
        return LanguageStr[(int)GetLanguage()];
    }

	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		// A second instance destroys itself before touching the data.
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		// Keeps the singleton alive across scene loads; ResetValue runs only for this surviving
		// instance.
		DontDestroyOnLoad(gameObject);

        ResetValue();
    }

    // Use this for initialization
    void Start()
    {
        GameUtil.AnalyticsSendDays();
    }
}
