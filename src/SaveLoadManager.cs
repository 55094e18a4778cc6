/*
 * Keeps one SaveData object in memory, stores it as text in PlayerPrefs, and can upload or
 * download it as a Google Play Games saved game. Awake loads the local copy. Property setters mark
 * the data dirty, AutoSave writes only dirty data, and pausing the app adds elapsed play time and
 * saves. A cloud request sets the shared isSaving flag, then opens a named file or shows a picker,
 * and OnSavedGameOpened commits or reads bytes. Results reach callers through OnLoadedCallback and
 * OnSavedCallback, and a download is merged into the in-memory data rather than replacing it.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// セーブロードマネージャー
/// Google Play Gameのセーブ機能を利用
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    #region BasicData

    /// <summary>
    /// The array sizes below are products of these limits: for example, villainUnLock holds 30 × 3
    /// = 90 flags and villainDestroyed holds 30 × 30 × 5 × 3 = 13500.
    /// </summary>
    public const int kDifficultyNum = 3;
    public const int kHeroMax = 30;         // 最大ヒーロー数
    public const int kVillainMax = 30;      // 最大ヴィラン数
    public const int kStageMax = 5;         // 最大ステージ数

    /// <summary>
    /// PlayerPrefs key that holds the whole serialized save text; Delete removes only this key.
    /// </summary>
    private const string PlayerPrefsKey = "PASD";  // ローカルセーブデータのキー
    /// <summary>
    /// CloudLoad and CloudSave both pass this fixed name, so they always open the same cloud file
    /// directly and never show the picker.
    /// </summary>
    private const string CloudSaveFilename = "PASDC";   // クラウドのファイル名

    /// <summary>
    /// Upper limit passed to the Play Games selection UI, which appears only when an empty file
    /// name is given.
    /// </summary>
    private const uint MaxDisplayedSavedGames = 4;  // 表示するセーブデータの最大数

#endregion

#region SaveData

    /// <summary>
    /// Serialized with JsonUtility, so every SerializeField field below, including the large flag
    /// arrays, becomes part of the saved text. A new field also needs a start value in the
    /// constructor and, if cloud data should overwrite it, a line in MergeWith.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        #region SaveData ClassDefine

        [SerializeField]
        private bool m_initialized;

        [SerializeField]
        private int m_stageIdx;

        [SerializeField]
        private int m_heroIdx;

        [SerializeField]
        private int m_villainIdx;

        [SerializeField]
        private int m_difficultyIdx;

        [SerializeField]
        private int m_remainingLives;

        [SerializeField]
        private int m_backupHeroIdx;

        [SerializeField]
        private int m_trialRemainingLives;

        [SerializeField]
        private int m_heroPresentationWaitCount;

        [SerializeField]
        private bool m_heroPresentationTrial;

        [SerializeField]
        private int m_heroPresentationTrialIndex;

        [SerializeField]
        private int m_heroPresentationPickUpIndex;

        [SerializeField]
        private bool m_removeADS;

        [SerializeField]
        private bool[] m_heroUnLock = new bool[kHeroMax];

        [SerializeField]
        private string m_version;

        [SerializeField]
        private bool m_neverDemandedReview;

        [SerializeField]
        private bool m_enableSound;

        [SerializeField]
        private bool m_enableNotify;

        [SerializeField]
        private int m_additionalInitialMedal;

        /// <summary>
        /// MergeWith indexes the incoming arrays up to this object's array lengths, so both objects
        /// must hold arrays at least this long.
        /// </summary>
        [SerializeField]
        private bool[] m_villainUnLock = new bool[kVillainMax * kDifficultyNum];

        [SerializeField]
        private bool[] m_villainAllStageCleared = new bool[kVillainMax * kDifficultyNum];

        /// <summary>
        /// Largest array at 13500 flags; all of them are written into the text on every save.
        /// </summary>
        [SerializeField]
        private bool[] m_villainDestroyed = new bool[kHeroMax * kVillainMax * kStageMax * kDifficultyNum];

        [SerializeField]
        private double m_playTime;

        [SerializeField]
        private long m_startDateTime;

        [SerializeField]
        private int m_deathCount;

        [SerializeField]
        private int m_playCount;

        [SerializeField]
        private int m_language;

        #endregion

        /// <summary>
        /// Gives every field its starting value. A new object with initialized false is what
        /// LoadFromLocal returns when no local data exists, and what Delete installs.
        /// </summary>
        public SaveData()
        {
            m_initialized = false;
            m_stageIdx = 0;
            m_heroIdx = 0;
            m_villainIdx = 0;
            m_difficultyIdx = 0;
            m_remainingLives = 0;
            m_backupHeroIdx = 0;
            m_trialRemainingLives = 0;
            m_heroPresentationWaitCount = 0;
            m_heroPresentationTrial = false;
            m_heroPresentationTrialIndex = 0;
            m_heroPresentationPickUpIndex = 0;
            m_removeADS = false;

            for (int i = 0; i < m_heroUnLock.Length; ++i)
            {
                m_heroUnLock[i] = false;
            }
            
            m_version = "0.0.1";
            m_neverDemandedReview = false;
            m_enableSound = false;
            m_enableNotify = false;
            m_additionalInitialMedal = 0;
            
            for (int i = 0; i < m_villainUnLock.Length; ++i)
            {
                m_villainUnLock[i] = false;
            }
            
            for (int i = 0; i < m_villainAllStageCleared.Length; ++i)
            {
                m_villainAllStageCleared[i] = false;
            }
            
            for (int i = 0; i < m_villainDestroyed.Length; ++i)
            {
                m_villainDestroyed[i] = false;
            }

            m_playTime = 0;
            m_startDateTime = 0;
            m_deathCount = 0;
            m_playCount = 0;
            m_language = 0;
        }

        /// <summary>
        /// Not serialized, because it is private and has no SerializeField, so it never appears in
        /// the saved text. Every property setter sets it, SaveToLocal clears it, and AutoSave skips
        /// writing while it is false.
        /// </summary>
        private bool isDirty = false;
        public bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        #region Property

        public bool initialized
        {
            get
            {
                return m_initialized;
            }
            set
            {
                m_initialized = value;
                isDirty = true;
            }
        }

        public int stageIdx
        {
            get
            {
                return m_stageIdx;
            }
            set
            {
                m_stageIdx = value;
                isDirty = true;
            }
        }

        public int heroIdx
        {
            get
            {
                return m_heroIdx;
            }
            set
            {
                m_heroIdx = value;
                isDirty = true;
            }
        }
        
        public int villainIdx
        {
            get
            {
                return m_villainIdx;
            }
            set
            {
                m_villainIdx = value;
                isDirty = true;
            }
        }
        
        public int difficultyIdx
        {
            get
            {
                return m_difficultyIdx;
            }
            set
            {
                m_difficultyIdx = value;
                isDirty = true;
            }
        }
        
        public int remainingLives
        {
            get
            {
                return m_remainingLives;
            }
            set
            {
                m_remainingLives = value;
                isDirty = true;
            }
        }

        public int backupHeroIdx
        {
            get
            {
                return m_backupHeroIdx;
            }
            set
            {
                m_backupHeroIdx = value;
                isDirty = true;
            }
        }

        public int trialRemainingLives
        {
            get
            {
                return m_trialRemainingLives;
            }
            set
            {
                m_trialRemainingLives = value;
                isDirty = true;
            }
        }

        public int heroPresentationWaitCount
        {
            get
            {
                return m_heroPresentationWaitCount;
            }
            set
            {
                m_heroPresentationWaitCount = value;
                isDirty = true;
            }
        }

        public bool heroPresentationTrial
        {
            get
            {
                return m_heroPresentationTrial;
            }
            set
            {
                m_heroPresentationTrial = value;
                isDirty = true;
            }
        }

        public int heroPresentationTrialIndex
        {
            get
            {
                return m_heroPresentationTrialIndex;
            }
            set
            {
                m_heroPresentationTrialIndex = value;
                isDirty = true;
            }
        }

        public int heroPresentationPickUpIndex
        {
            get
            {
                return m_heroPresentationPickUpIndex;
            }
            set
            {
                m_heroPresentationPickUpIndex = value;
                isDirty = true;
            }
        }

        public bool removeADS
        {
            get
            {
                return m_removeADS;
            }
            set
            {
                m_removeADS = value;
                isDirty = true;
            }
        }

        /// <summary>
        /// The getter hands out the live array, so changing an element through it does not set
        /// IsDirty; only assigning a whole array through the setter does. The same holds for the
        /// other array properties.
        /// </summary>
        public bool[] heroUnLock
        {
            get
            {
                return m_heroUnLock;
            }
            set
            {
                m_heroUnLock = value;
                isDirty = true;
            }
        }
        
        public string version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
                isDirty = true;
            }
        }

        public bool neverDemandedReview
        {
            get
            {
                return m_neverDemandedReview;
            }
            set
            {
                m_neverDemandedReview = value;
                isDirty = true;
            }
        }

        public bool enableSound
        {
            get
            {
                return m_enableSound;
            }
            set
            {
                m_enableSound = value;
                isDirty = true;
            }
        }
        
        public bool enableNotify
        {
            get
            {
                return m_enableNotify;
            }
            set
            {
                m_enableNotify = value;
                isDirty = true;
            }
        }
        
        public int additionalInitialMedal
        {
            get
            {
                return m_additionalInitialMedal;
            }
            set
            {
                m_additionalInitialMedal = value;
                isDirty = true;
            }
        }

        public bool[] villainUnLock
        {
            get
            {
                return m_villainUnLock;
            }
            set
            {
                m_villainUnLock = value;
                isDirty = true;
            }
        }
        
        public bool[] villainAllStageCleared
        {
            get
            {
                return m_villainAllStageCleared;
            }
            set
            {
                m_villainAllStageCleared = value;
                isDirty = true;
            }
        }
        
        public bool[] villainDestroyed
        {
            get
            {
                return m_villainDestroyed;
            }
            set
            {
                m_villainDestroyed = value;
                isDirty = true;
            }
        }
        
        public double playTime
        {
            get
            {
                return m_playTime;
            }
            set
            {
                m_playTime = value;
                isDirty = true;
            }
        }
        
        public long startDateTime
        {
            get
            {
                return m_startDateTime;
            }
            set
            {
                m_startDateTime = value;
                isDirty = true;
            }
        }
        
        public int deathCount
        {
            get
            {
                return m_deathCount;
            }
            set
            {
                m_deathCount = value;
                isDirty = true;
            }
        }

        public int playCount
        {
            get
            {
                return m_playCount;
            }
            set
            {
                m_playCount = value;
                isDirty = true;
            }
        }

        public int language
        {
            get
            {
                return m_language;
            }
            set
            {
                m_language = value;
                isDirty = true;
            }
        }

        #endregion

        #region String変換

        public override string ToString()
        {
            return ToString(this);
        }

        public string ToEncryptString()
        {
            return ToEncryptString(this.ToString());
        }

        #endregion

        #region Bytes変換

        /// <summary>
        /// Upload chain: ToString builds the JSON, ToEncryptString turns it into the stored text,
        /// and ToBytes encodes that text. FromBytes takes the same steps in reverse when a download
        /// arrives.
        /// </summary>
        public byte[] ToBytes()
        {
            return ToBytes(this.ToEncryptString());
        }

        #endregion

        /// <summary>
        /// Copies the settings, villain flags and statistics from a cloud copy. It keeps this
        /// object's initialized flag, stage, hero, villain and difficulty indices, lives, trial and
        /// presentation fields, removeADS and heroUnLock. Arrays are copied element by element over
        /// this object's lengths. The object is always left dirty, so the next Save or AutoSave
        /// persists the merged result.
        /// </summary>
        public void MergeWith(SaveData other)
        {
            version = other.version;
            neverDemandedReview = other.neverDemandedReview;
            enableSound = other.enableSound;
            enableNotify = other.enableNotify;
            additionalInitialMedal = other.additionalInitialMedal;

            for( int i=0; i<villainUnLock.Length; ++i )
            {
                villainUnLock[i] = other.villainUnLock[i];
            }
            
            for( int i=0; i<villainAllStageCleared.Length; ++i )
            {
                villainAllStageCleared[i] = other.villainAllStageCleared[i];
            }
            
            for( int i=0; i<villainDestroyed.Length; ++i )
            {
                villainDestroyed[i] = other.villainDestroyed[i];
            }
            
            playTime = other.playTime;
            startDateTime = other.startDateTime;
            deathCount = other.deathCount;
            playCount = other.playCount;
            language = other.language;
            isDirty = true;
        }

        /// <summary>
        /// Produces pretty-printed JSON of the serialized fields; this text is handed to
        /// ToEncryptString before it is stored locally or uploaded.
        /// </summary>
        public static string ToString(System.Object obj)
        {
            return JsonUtility.ToJson(obj, true);
        }

        public static SaveData FromString(string str)
        {
            return JsonUtility.FromJson<SaveData>(str);
        }

        public static string ToEncryptString(string str)
        {
            return str;
        }

        public static SaveData FromEncryptString(string str)
        {
            return FromString(str);
        }

        /// <summary>
        /// ToBytes and FromBytes both use Encoding.Default, so bytes must be produced and read by
        /// this pair for the text to round-trip.
        /// </summary>
        public static byte[] ToBytes(string str)
        {
            return Encoding.Default.GetBytes(str);
        }

        public static SaveData FromBytes(byte[] bytes)
        {
            string str = Encoding.Default.GetString(bytes);
            return FromEncryptString(str);
        }
    }

    #endregion

#region Callback

    /// <summary>
    /// Receives true only when the whole asynchronous cloud operation finished successfully.
    /// </summary>
    public delegate void Callback(bool success);

    // セーブデーターをロードした時のコールバック登録用
    public Callback OnLoadedCallback { private get; set; }

    // セーブデーターをセーブした時のコールバック登録用
    public Callback OnSavedCallback { private get; set; }

    // セーブデーターを削除した時のコールバック登録用
    public Callback OnDeletedCallback { private get; set; }

#endregion

#region Accessor
    
    /// <summary>
    /// Reads the active Social platform's local user, which is the Play Games user once
    /// Authenticate has activated that platform.
    /// </summary>
    public bool IsAuthenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    /// <summary>
    /// True from the start of an authentication request until its callback runs; Authenticate uses
    /// it to refuse overlapping requests.
    /// </summary>
    private bool IsAuthenticating { get; set; }
    
    /// <summary>
    /// Cover image for cloud saves. If it is left unset in the inspector, the first cloud save
    /// captures a screenshot and keeps it for later saves.
    /// </summary>
    [SerializeField]
    private UnityEngine.Texture2D saveCoverImage;
    public SaveData GetSaveData
    {
        get
        {
            return saveData;
        }
        set
        {
            saveData = value;
        }
    }

#endregion

    /// <summary>
    /// Set in Awake and replaced only by Delete or the GetSaveData setter, so the other methods
    /// rely on it being non-null after Awake.
    /// </summary>
    private SaveData saveData;

    /// <summary>
    /// Tells the shared picker and open callbacks whether the pending cloud request is a save or a
    /// load. It must not change until OnSavedGameOpened runs, so only one cloud operation should be
    /// in flight at a time.
    /// </summary>
    private bool isSaving = false;

    private string autoSaveFilename = "AutoSaved";

    #region System
    
    /// <summary>
    /// Loads the local data here so that GetSaveData is already filled when other objects run their
    /// Start methods; all three callbacks start unset.
    /// </summary>
    void Awake()
    {
        // ローカルファイルをロード
        saveData = LoadFromLocal();

        OnLoadedCallback = null;
        OnSavedCallback = null;
        OnDeletedCallback = null;
    }

    /// <summary>
    /// On pause, the time since the last reset is added to playTime and the timer is reset before
    /// saving, so the stored value includes this session. On resume only the timer is reset, so
    /// time spent in the background is not counted.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus == true)
        {
            saveData.playTime += ElapsedTimeManager.Instance.GetTime();
            ElapsedTimeManager.Instance.ResetStartTime();
		    Save();
        }
        else
        {
            ElapsedTimeManager.Instance.ResetStartTime();
        }
    }

#endregion

#region Public Interface

    /// <summary>
    /// ログインの実行(イベントハンドラから実行)
    /// </summary>
    public void CloudAuthenticate()
	{
        Authenticate();
	}

    /// <summary>
    /// ロードの実行
    /// </summary>
    public void CloudLoad()
    {
        LoadFromCloud(CloudSaveFilename);
    }

    /// <summary>
    /// セーブの実行
    /// </summary>
    public void Save()
    {
        SaveToLocal();
    }

    /// <summary>
    /// セーブの実行
    /// </summary>
    public void CloudSave()
    {
        SaveToCloud(CloudSaveFilename);
    }

    /// <summary>
    /// オートセーブの実行
    /// </summary>
    public void AutoSave()
    {
        // Writes only when a property setter has run since the last local save, which avoids a
        // PlayerPrefs write when nothing changed.
        if(saveData.IsDirty == true)
        {
            SaveToLocal();
        }
    }
    
    /// <summary>
    /// セーブ削除の実行
    /// </summary>
    public void Delete()
    {
        // ローカルのセーブファイルのみ削除
        DeleteFromLocal();
        // The fresh object is not dirty, so AutoSave writes nothing until a setter changes it. The
        // cloud file stays as it was.
        saveData = new SaveData();
    }

#endregion

#region Load/Save

    /// <summary>
    /// ローカルストレージからデータの読み込み
    /// </summary>
    private SaveData LoadFromLocal()
    {
        // A missing key yields the empty default, which leads to a new SaveData holding all
        // default values.
        string playerPrefsData = PlayerPrefs.GetString(PlayerPrefsKey, string.Empty);
        if(string.IsNullOrEmpty(playerPrefsData))
            return new SaveData();

        return SaveData.FromEncryptString(playerPrefsData);
    }

    /// <summary>
    /// ローカルストレージへのデータの書き込み
    /// </summary>
    private void SaveToLocal()
    {
        // PlayerPrefs.Save flushes to storage right away instead of waiting for the application to
        // quit, and the dirty flag is cleared only after that.
        PlayerPrefs.SetString(PlayerPrefsKey, saveData.ToEncryptString());
        PlayerPrefs.Save();
        saveData.IsDirty = false;
    }

    /// <summary>
    /// ローカルストレージのデータの削除
    /// </summary>
    private void DeleteFromLocal()
    {
        PlayerPrefs.DeleteKey(PlayerPrefsKey);
        PlayerPrefs.Save();
    }

#endregion

#region CloudOperation

    /// <summary>
    /// Google Play Gameサービスへのログイン処理
    /// </summary>
    #pragma warning disable CS0618
	private void Authenticate()
	{
        // GPGへの接続状態を確認
        if(IsAuthenticated == true || IsAuthenticating == true)
        {
            // Returning here means that only the callback of the earlier request reports a result.
            Utils.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // クラウドセーブの設定
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        // Googleプラットフォームとしてアクティベート
		PlayGamesPlatform.InitializeInstance(config);
		
        // Logの有効化
		PlayGamesPlatform.DebugLogEnabled = Debug.isDebugBuild;
        // InitializeInstance must come before Activate so that the saved-games setting applies.
        // Activate then makes Social.localUser the Play Games user that is authenticated below.
        PlayGamesPlatform.Activate();
		
        // Google側へ認証チャレンジを行う
        IsAuthenticating = true;
        // Runs asynchronously, and its result only changes IsAuthenticating and the log. Callers
        // such as the save menu poll IsAuthenticated instead of receiving a callback.
        Social.localUser.Authenticate((bool success) =>
        {
            // ログイン結果の確認
            IsAuthenticating = false;
            if (success == true)
            {
                Utils.Log("Authenticate: Login successful!");
            }
            else
            {
                Utils.LogWarning("Authenticate: Failed to sign in with Google Play Games.");
            }
        });
	}

    /// <summary>
    /// クラウドからのロード処理
    /// </summary>
    /// <param name="filename">読み込むセーブファイル</param>
    private void LoadFromCloud(string filename)
    {
        // Returns without calling OnLoadedCallback, so callers must check IsAuthenticated
        // themselves before waiting for a result.
        if (IsAuthenticated == false)
        {
            return;
        }

        Utils.Log("LoadFromCloud: Loading game progress from the cloud.");

        // ダウンロードすることを設定
        isSaving = false;
        
        var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // An empty name shows the picker with no create or delete options; because CloudLoad
        // always passes a name, it takes the direct open path.
        if (string.IsNullOrEmpty(filename))
        {
            savedGameClient.ShowSelectSavedGameUI("Select saved game to load",
                MaxDisplayedSavedGames,
                false,
                false,
                OnSavedGameSelected);
        }
        else
        {
            // UseLongestPlaytime settles a conflict between copies of the file by keeping the one
            // with the longer recorded play time.
            savedGameClient.OpenWithAutomaticConflictResolution(filename,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                OnSavedGameOpened );
        }
    }

    /// <summary>
    /// クラウドからのセーブ処理
    /// </summary>
    /// <param name="filename">書き込むセーブファイルのファイル名</param>
    private void SaveToCloud(string filename)
    {
        // As in LoadFromCloud, no callback fires when the user is not signed in.
        if (IsAuthenticated == false)
        {
            return;
        }

        Utils.Log("SaveToCloud: Saving progress to the cloud...");

        // アップロードすることを設定
        isSaving = true;

        var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (string.IsNullOrEmpty(filename))
        {
            // When saving, the picker allows creating a new slot and deleting existing ones. A new
            // slot arrives without a file name and is given one in OnSavedGameSelected.
            savedGameClient.ShowSelectSavedGameUI("Save game progress",
                MaxDisplayedSavedGames,
                true,
                true,
                OnSavedGameSelected);
        }
        else
        {
            savedGameClient.OpenWithAutomaticConflictResolution(filename,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                OnSavedGameOpened );
        }
    }

    /// <summary>
    /// クラウドからのセーブ削除処理(デバッグ用)
    /// </summary>
    /// <param name="filename">削除するセーブファイルのファイル名</param>
    private void DeleteFromCloud(string filename)
    {
        if (!IsAuthenticated)
        {
            return;
        }

        Utils.Log("DeleteFromCloud");

        // Nullチェック
        if(string.IsNullOrEmpty(filename))
        {
            return;
        }

        // Opens the file first because deleting needs the metadata that the open returns; the
        // deletion itself happens in OnSavedGameDeleted.
        var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameDeleted);
    }

#region SavedGameController

    /// <summary>
    /// セーブファイルの選択時の処理
    /// </summary>
    /// <param name="status">結果</param>
    /// <param name="game">選択したファイル</param>
    #pragma warning disable CS0618
    void OnSavedGameSelected(
        SelectUIStatus status,
        ISavedGameMetadata game)
    {
        // Any other status, such as the user closing the picker, is only logged, so neither
        // OnLoadedCallback nor OnSavedCallback is called.
        if (status == SelectUIStatus.SavedGameSelected)
        {
            Utils.Log("OnSavedGameSelected: Selected saved game: " + game);

            string filename = game.Filename;
            if (isSaving == true)
            {
                // 保存時はファイルが存在しない場合はファイル名を仮名をつける
                if (string.IsNullOrEmpty(filename))
                {
                    // Appending the current time in binary form gives each new slot a different
                    // name.
                    filename = "save" + System.DateTime.Now.ToBinary();
                }
            }

            // 選択したセーブファイルのリロードを行う(この操作でセーブファイルが開かれる)
            var savedGame = PlayGamesPlatform.Instance.SavedGame;
            // The picker returns only metadata, so the file still has to be opened to get the
            // handle that CommitUpdate or ReadBinaryData needs.
            savedGame.OpenWithAutomaticConflictResolution(filename,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                OnSavedGameOpened );
        }
        else
        {
            Utils.LogWarning("OnSavedGameSelected: Error: " + status);
        }
    }

    /// <summary>
    /// セーブファイルを開いた時の処理
    /// </summary>
    /// <param name="status"></param>
    /// <param name="game"></param>
    void OnSavedGameOpened(
        SavedGameRequestStatus status,
        ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            var savedGame = PlayGamesPlatform.Instance.SavedGame;
            if (isSaving == true)
            {
                Utils.Log("OnSavedGameOpened: Saving to: " + game);
                
                // セーブファイル書き込みパラメーターを作成
                var metadataBuilder = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedDescription("Saved game at " + System.DateTime.Now);

                if (saveCoverImage == null)
                {
                    saveCoverImage = Utils.CaptureScreenshot();
                }

                // If no screenshot could be taken, the save still goes ahead with only the
                // description.
                var pngCoverImage = (saveCoverImage != null) ? saveCoverImage.EncodeToPNG() : null;
                if (pngCoverImage != null)
                {
                    Utils.Log("OnSavedGameOpened: Save image of len: " + pngCoverImage.Length);
                    metadataBuilder.WithUpdatedPngCoverImage(pngCoverImage);
                }
                else
                {
                    Utils.Log("OnSavedGameOpened: No image avail");
                }

                // The bytes are taken from the in-memory data only after the file has opened, so
                // changes made while waiting are included in the upload.
                var updatedMetadata = metadataBuilder.Build();

                // ゲームのデータをセーブするのに必要な処理
                byte[] myData = saveData.ToBytes();

                // パラメータを作成し、クラウドのセーブファイルをクローズする
                savedGame.CommitUpdate(game,
                    updatedMetadata,
                    myData,
                    OnSavedGameWritten);
            }
            else
            {
                // ロード完了後の実行処理を設定
                autoSaveFilename = game.Filename;
                // Reading continues in OnSavedGameLoaded, which merges the downloaded data and
                // reports the result.
                savedGame.ReadBinaryData(game, OnSavedGameLoaded);
            }
        }
        else
        {
            // A failed open reports false to the callback that matches the pending operation,
            // chosen by isSaving.
            Utils.LogWarning("OnSavedGameOpened: Error: " + status);

            if (isSaving == true)
            {
                // コールバック報告
                if (OnSavedCallback != null)
                {
                    OnSavedCallback(false);
                }
            }
            else
            {
                // コールバック報告
                if (OnLoadedCallback != null)
                {
                    OnLoadedCallback(false);
                }
            }
        }
    }

    /// <summary>
    /// ロードが終わった後の処理(OnSavedGameOpenedです)
    /// </summary>
    /// <param name="status">結果</param>
    /// <param name="data">リードしたセーブデータ</param>
    void OnSavedGameLoaded(
        SavedGameRequestStatus status,
        byte[] data)
    {
        bool ret = (status == SavedGameRequestStatus.Success);
        if (ret == true)
        {
            Utils.Log("OnSavedGameLoaded: Success: " + status);
            // An empty cloud file counts as a failure: callers get false and the in-memory data is
            // left unchanged.
            if (data == null || data.Length <= 0)
            {
                // コールバック報告
                if (OnLoadedCallback != null)
                {
                    OnLoadedCallback(false);
                }
                Utils.Log("OnSavedGameLoaded: No data saved to the cloud yet...");
                return;
            }
            else
            {
                Utils.Log("OnSavedGameLoaded: Decoding cloud data from bytes.");
                // Merging keeps the local hero and stage progress fields and takes the rest from
                // the cloud copy. Nothing is written to PlayerPrefs here, so the merged data
                // reaches local storage on the next Save or AutoSave.
                SaveData cloudSave = SaveData.FromBytes(data);

                Utils.Log("OnSavedGameLoaded: Merging with existing game progress.");
                this.saveData.MergeWith(cloudSave);
            }
        }
        else
        {
            // NOTE: errorフラグを立てた場合はここにくる
            Utils.LogWarning("OnSavedGameLoaded: Error: " + status);
        }

        // コールバック報告
        if (OnLoadedCallback != null)
        {
            // ret can only be true here for a successful read with non-empty data, because the
            // empty case has already returned above.
            OnLoadedCallback(ret);
        }
    }

    /// <summary>
    /// セーブが終わった後の処理(OnSavedGameOpenedです)
    /// </summary>
    /// <param name="status">書きこんだ結果</param>
    /// <param name="game">書きこんだセーブゲーム</param>
    void OnSavedGameWritten(
        SavedGameRequestStatus status,
        ISavedGameMetadata game)
    {
        // Reports the commit status to OnSavedCallback; the local data and its dirty flag are not
        // touched.
        bool ret = (status == SavedGameRequestStatus.Success);
        if (ret == true)
        {
            Utils.Log("OnSavedGameWritten: Success: " + game.Description);
        }
        else
        {
            Utils.LogWarning("OnSavedGameWritten: Error: " + status);
        }

        // コールバック報告
        if (OnSavedCallback != null)
        {
            OnSavedCallback(ret);
        }
    }

    /// <summary>
    /// クラウドファイルの削除後の処理
    /// </summary>
    /// <param name="status">結果</param>
    /// <param name="game">削除したファイルの参照</param>
    void OnSavedGameDeleted(
        SavedGameRequestStatus status,
        ISavedGameMetadata game)
    {
        bool ret = (status == SavedGameRequestStatus.Success);
        if (ret == true)
        {
            Utils.Log("OnSavedGameDeleted: Success: " + game.Description);

            // NOTE: ここで削除しないといけないらしい
            var savedGame = PlayGamesPlatform.Instance.SavedGame;
            // Delete receives the metadata of the file that was just opened.
            savedGame.Delete(game);
        }
        else
        {
            Utils.LogWarning("OnSavedGameDeleted: Error: " + status);
        }

        // コールバック報告
        if (OnDeletedCallback != null)
        {
            OnDeletedCallback(ret);
        }
    }
#endregion

#endregion
}
