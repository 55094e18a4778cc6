/*
 * Runs one round of the battle scene as a chain of state coroutines, and drives the result screens
 * and reward cards that follow it. Start shows the stage icon, gathers the stage's connectable
 * ground colliders and enters the ready state, which moves on to the tutorial pause or straight
 * into battle. Update calls HeroWin once the villain is dead and the hero touches ground, and
 * HeroDead can be called from outside or through RunSuicide. A win goes through VictoryState on
 * the final stage and then HeroWinState, and a death goes through HeroDeadState, which spends a
 * life and offers cards for ads, trial heroes or purchases. Progress, lives and unlock flags live
 * in the shared GameData singleton and are written out with SaveDataSave.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Start reads components from villain and hero and walks stage, so all three must be set before
/// Start runs. BattleState also expects a HeroPoseSetter on this same object.
/// </summary>
public class GameSystem : MonoBehaviour {

    /// <summary>
    /// Each value after None has its own coroutine, started through StartGameCoroutine. gameState
    /// holds the one that most recently began.
    /// </summary>
    enum kGameState {
        kGameStateNone = 0,
        kGameStateReady,
        kGameStateFirstBattle,
        kGameStateBattle,
        kGameStateVictory,
        kGameStateHeroWin,
        kGameStateHeroDead,
    }
    /// <summary>
    /// These are the card kinds InstantiateCard can build. Any other value, including None, makes
    /// it return without creating a card.
    /// </summary>
    enum kCardType {
        kCardTypeNone = 0,
        kCardTypeFreeCoin,
        kCardTypePlayCoinCharge,
        kCardTypeFreeTrial,
        kCardTypePickUpCharacter,
        kCardTypeNewVillain,
        kCardTypeNewMode,
    }
    
    /// <summary>
    /// BattleState passes this to Everyplay.SetMaxRecordingMinutesLength before it starts each
    /// recording.
    /// </summary>
    private const int kEveryPlayRecordingMinutesLength = 5;
    private const float kEveryplayStopTime = 1f;

    public GameObject battleUI;
    public GameObject battleControlUI;
    public GameObject battleReadyUI;
    public GameObject firstBattleUITop;
    public GameObject firstBattleUIBottom;
    public GameObject heroDeadUIMiddle;
    public GameObject heroDeadUIBottom;
    public GameObject heroWinUI;
    public GameObject victoryUI;
    public GameObject everyPlayButton;
    public GameObject debugMenu;
    public GameObject stageIcon;
    public MotionBlur motionBlur;
    public ButtonAdapter buttonAdapter;
    public RemainingLivesSetter remainingLivesSetter;
    public GameObject buttonFreeCoin;
    public GameObject buttonPlayCoinCharge;
    public GameObject buttonFreeTrial;
    public GameObject buttonPickUpCharacter;
    public GameObject cardIconNewVillain;
    public GameObject cardIconNewModeNormal;
    public GameObject cardIconNewModeHard;


    /// <summary>
    /// These are hidden from the Inspector but must be assigned before Start, which reads the
    /// villain and hero components and walks the stage hierarchy.
    /// </summary>
    [HideInInspector] public GameObject villain;
    [HideInInspector] public GameObject hero;
    [HideInInspector] public GameObject stage;
    [HideInInspector] public MoveCenterPosition moveCenterPosition;
    private VillainController villainController;
    private HeroController heroController;
    /// <summary>
    /// Only the state coroutines set these flags. Once either is true, HeroDead and HeroWin both
    /// return false, so a round ends through exactly one of them.
    /// </summary>
    private bool heroDead = false;
    private bool heroWin = false;
    /// <summary>
    /// While this is true, HeroDead and HeroWin both refuse to act, so the round cannot end.
    /// </summary>
    private bool debugMode = false;
    /// <summary>
    /// UpdateTryAgainUI keeps this true when any regular or trial lives remain and false when none
    /// do. Update refreshes it during the death sequence, so by the time the cards are built it
    /// decides whether reward cards appear at all.
    /// </summary>
    private bool isTryAgainUI = false;
    private bool isSupportedEveryplay = false;
    /// <summary>
    /// The FINISH callback sets this. On CLOSE, MovieReward reads it to decide whether the video
    /// ran to the end and lives should be granted.
    /// </summary>
    private bool isMovieRewardFinishedPlaying = false;
    private kGameState gameState = kGameState.kGameStateNone;
    /// <summary>
    /// Each state coroutine sets this while it runs and clears it when done. Any state requested in
    /// between is dropped by that coroutine's guard.
    /// </summary>
    private bool isActiveGameStateCoroutine = false;
    /// <summary>
    /// The free-coin card sets this when it starts a video, and a CLOSE callback clears it. If it
    /// is still set two seconds later, MovieRewardCancel restores the buttons.
    /// </summary>
    private bool isMovieRewardCancelCheck = false;
    
    /// <summary>
    /// Entries are prefab names under the Resources CardDesignHeroIcon folder. They are indexed by
    /// the result of GameData.GetHeroIndex, not by the raw hero index.
    /// </summary>
    private readonly string[] cardDesignHeroIconName = {
        "CardDesignHeroIcon01",
        "CardDesignHeroIcon02",
        "CardDesignHeroIcon03",
        "CardDesignHeroIcon04",
        "CardDesignHeroIcon05",
        "CardDesignHeroIcon06",
        "CardDesignHeroIcon07",
        "CardDesignHeroIcon08",
        "CardDesignHeroIcon09",
        "CardDesignHeroIcon10",
    };
    /// <summary>
    /// These are prefab names under CardDesignVillainIcon, indexed by the result of
    /// GameData.GetVillainIndex.
    /// </summary>
    private readonly string[] cardDesignVillainIconName = {
        "CardDesignVillainIcon01",
        "CardDesignVillainIcon02",
        "CardDesignVillainIcon03",
        "CardDesignVillainIcon04",
        "CardDesignVillainIcon05",
        "CardDesignVillainIcon06",
        "CardDesignVillainIcon07",
        "CardDesignVillainIcon08",
        "CardDesignVillainIcon09",
        "CardDesignVillainIcon10",
    };
    /// <summary>
    /// These are prefab names under NextVillainIcon, used by HeroWinState for the next-villain
    /// button.
    /// </summary>
    private readonly string[] nextVillainIconName = {
        "NextVillain01",
        "NextVillain02",
        "NextVillain03",
        "NextVillain04",
        "NextVillain05",
        "NextVillain06",
        "NextVillain07",
        "NextVillain08",
        "NextVillain09",
        "NextVillain10",
    };
    /// <summary>
    /// The pick-up card indexes this with the presentation hero index and passes the entry to
    /// Purchaser. GetHeroIndex adds 1 to the number after the prefix, so "hero03" maps back to
    /// position 4.
    /// </summary>
    private readonly string[] productID = {
        string.Empty, // ダミー
        "hero00",
        "hero01",
        "hero02",
        "hero03",
        "hero04",
        "hero05",
        "hero06",
        "hero07",
        "hero08",
    };

    // 正しい足場コライダーコンポーネントのリスト
    public List<Collider2D> groundList = new List<Collider2D>();


    //----------------
    public void OnReadyForRecording(bool enabled)
    {
        // The enabled argument is ignored. Support is checked again whenever the recording library
        // reports it is ready.
        CheckSupportedEveryplay();
    }
    private void CheckSupportedEveryplay()
    {
        // Recording features are used only when the platform supports the library and also
        // supports recording.
        bool bSupported         = Everyplay.IsSupported();
        bool bRecordingSupported= Everyplay.IsRecordingSupported();
        if (bSupported && bRecordingSupported)
        {
            isSupportedEveryplay = true;
        }
        else
        {
            isSupportedEveryplay = false;
        }
    }
    private void EveryPlayStopRecording()
    {
        // This stops only when recording is supported and a recording is running, so it is fine to
        // call it from several exit paths.
        if (isSupportedEveryplay && Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }
    }

    //--------------
    private void SetGameUIActive(GameObject ui, bool active, bool animation)
    {
        // The animated show or hide is used only when animation is requested and the object has a
        // GUIAnimationController. Otherwise the object is switched on or off at once.
        GUIAnimationController controller = ui.GetComponent<GUIAnimationController>();
        if (animation && controller != null)
        {
            if (active)
            {
                controller.Show();
            }
            else
            {
                controller.Hide();
            }
        }
        else
        {
            ui.SetActive(active);
        }
    }

    // 広告再生コールバック
    /// <summary>
    /// ムービー再生コールバック
    /// </summary>
    /// <param name="vars">0:ADF_MovieStatus, 1:ADF_action_status, 2:message</param>
    public void MovieRewardCallback(ArrayList vars)
    {
        // The list holds the status code at position 0, the action status string at 1 and the
        // message at 2. The casts throw if the callback sends other types.
        int                                         objStatus=(int)vars[0];
        string                                      actionStatus=(string)vars[1];
        string                                      message=(string)vars[2];
        AdfurikunMovieRewardUtility.ADF_MovieStatus nStatus=(AdfurikunMovieRewardUtility.ADF_MovieStatus)objStatus;

        Utils.Log("MovieRewardCallback: {0}, {1}, {2}", nStatus, actionStatus, message);
        switch (nStatus)
        {
        case AdfurikunMovieRewardUtility.ADF_MovieStatus.LOAD_FINISH:
            break;
        // START marks the video as playing and clears any earlier finished flag, so a stale FINISH
        // cannot grant a reward.
        case AdfurikunMovieRewardUtility.ADF_MovieStatus.START:
            GameData.Instance.movieRewardPlaying = true;
            isMovieRewardFinishedPlaying = false;
            break;
        // FINISH only records that the video ran to the end. The reward is given later, on CLOSE.
        case AdfurikunMovieRewardUtility.ADF_MovieStatus.FINISH:
            isMovieRewardFinishedPlaying = true;
            break;
        case AdfurikunMovieRewardUtility.ADF_MovieStatus.INVALID:
            break;
        // Clearing the cancel check here stops the pending MovieRewardCancel from also re-enabling
        // the buttons. MovieReward then settles the outcome.
        case AdfurikunMovieRewardUtility.ADF_MovieStatus.CLOSE:
            GameData.Instance.movieRewardPlaying = false;
            isMovieRewardCancelCheck = false;
            StartCoroutine(MovieReward());
            break;
        }
    }

    /// <summary>
    /// This is a fallback for a video that never opens. It waits two seconds and, if no CLOSE has
    /// arrived, re-enables the buttons and, when nothing is playing, the lives display.
    /// </summary>
    private IEnumerator MovieRewardCancel()
    {
        yield return new WaitForSeconds(2f);

        if (!isMovieRewardCancelCheck)
        {
            yield break;
        }

        // If a video is still playing, the lives display stays off until CLOSE runs MovieReward.
        if (!GameData.Instance.movieRewardPlaying)
        {
            remainingLivesSetter.enabled = true;
        }
        buttonAdapter.SetEnableAll(true);
        isMovieRewardCancelCheck = false;
    }

    /// <summary>
    /// This runs on every CLOSE. Without a FINISH first it only restores the lives display and
    /// buttons; after a full view it adds 10 lives, saves, waits one second, then plays the coin
    /// sound and restores the UI.
    /// </summary>
    private IEnumerator MovieReward()
    {
        // 動画リワードの再生が終わってないならネットワーク接続エラーなどで動画再生に入らなかったか途中で閉じられた
        if (!isMovieRewardFinishedPlaying)
        {
            remainingLivesSetter.enabled = true;
            buttonAdapter.SetEnableAll(true);
            yield break;
        }

        // The lives are saved right away, so they are kept even if the scene is left during the
        // delay below.
        GameData.Instance.remainingLives += 10;
        GameData.Instance.SaveDataSave();

        yield return new WaitForSeconds(1f);

        remainingLivesSetter.enabled = true;
        SEPlayer.Instance.PlayAddCoin();
        buttonAdapter.SetEnableAll(true);

        // Resetting the flag means the next CLOSE without a new FINISH gives nothing.
        isMovieRewardFinishedPlaying = false;
    }

    void Awake()
    {
        // Subscribing here is paired with unsubscribing in OnDestroy, so the static event never
        // calls a destroyed instance.
        Everyplay.ReadyForRecording += OnReadyForRecording;
    }

    void OnDestroy()
    {
        Everyplay.ReadyForRecording -= OnReadyForRecording;
        // On leaving the scene, the time scale is reset and any running recording is stopped, so
        // slow motion or a pause does not carry into the next scene.
        TimeScaleManager.Instance.ResetTimeScaleState();
        EveryPlayStopRecording();
    }
    // Use this for initialization
    void Start () {
        // The controllers are cached because Update uses them every frame.
        villainController = villain.GetComponent<VillainController>();
        heroController = hero.GetComponent<HeroController>();

        CheckSupportedEveryplay();

        // ムービーリワード
        AdfurikunMovieRewardUtility.instance.setMovieRewardSrcObject( this.gameObject );

        // ステージアイコン
        stageIcon.transform.GetChild(GameData.Instance.stageIdx).gameObject.SetActive(true);

        // GameReadyState and the state it chains into run without yielding, so the battle UI is
        // already set up when Start returns. groundList is filled before the first Update, where
        // IsOnGroundHero reads it.
        StartGameCoroutine(kGameState.kGameStateReady);
        GroundAddList(stage.transform);

        if (debugMenu != null && !Debug.isDebugBuild) {
            debugMenu.SetActive(false);
        }
    }

    /// <summary>
    /// 接続可能な足場のコライダーを子階層も含めて足場リストに追加
    /// </summary>
    /// <param name="t">Transform to set</param>
    private void GroundAddList(Transform t) {
        // This adds the collider only when the same object also has a HeroGroundCheck with
        // isEnableConnect set. It then recurses through every child, so nested platforms are
        // included.
        Collider2D col = t.GetComponent<Collider2D>();
        HeroGroundCheck grndcc = t.GetComponent<HeroGroundCheck>();
        if (col != null && grndcc != null && grndcc.isEnableConnect) {
            groundList.Add(col);
        }
        foreach (Transform child in t) {
            GroundAddList(child);
        }
    }
    
    /// <summary>
    /// This is the single entry point for changing state. StartCoroutine runs each state until its
    /// first yield, so states that never yield finish before this call returns.
    /// </summary>
    private void StartGameCoroutine(kGameState state) {
        switch (state)
        {
        case kGameState.kGameStateReady:
            StartCoroutine(GameReadyState());
            break;
        case kGameState.kGameStateFirstBattle:
            StartCoroutine(FirstBattleState());
            break;
        case kGameState.kGameStateBattle:
            StartCoroutine(BattleState());
            break;
        case kGameState.kGameStateVictory:
            StartCoroutine(VictoryState());
            break;
        case kGameState.kGameStateHeroWin:
            StartCoroutine(HeroWinState());
            break;
        case kGameState.kGameStateHeroDead:
            StartCoroutine(HeroDeadState());
            break;
        }
    }
    // Readyフェーズ
    private IEnumerator GameReadyState()
    {
        // If another state coroutine is still running, this request is dropped and nothing
        // changes.
        if (isActiveGameStateCoroutine)
        {
            yield break;
        }
        isActiveGameStateCoroutine = true;
        gameState = kGameState.kGameStateReady;
        // UI更新
        SetGameUIActive(battleUI, false, false);
        SetGameUIActive(battleControlUI, false, false);
        SetGameUIActive(heroDeadUIMiddle, false, false);
        SetGameUIActive(heroDeadUIBottom, false, false);
        SetGameUIActive(heroWinUI, false, false);
        SetGameUIActive(victoryUI, false, false);
        SetGameUIActive(firstBattleUITop, false, false);
        SetGameUIActive(firstBattleUIBottom, false, false);
        SetGameUIActive(battleReadyUI, false, false);
        SetGameUIActive(everyPlayButton, false, false);

        // イベント送信
        GameEventSender.Instance.GameReadyEvent();

        // The flag is cleared before the next state starts. Otherwise that state's guard would see
        // it set and refuse to run.
        isActiveGameStateCoroutine = false;

        if (GameData.Instance.firstBattle)
        {
            StartGameCoroutine(kGameState.kGameStateFirstBattle);
        }
        else
        {
            StartGameCoroutine(kGameState.kGameStateBattle);
        }
    }

    // 初めてのバトルフェーズ
    private IEnumerator FirstBattleState()
    {
        if (isActiveGameStateCoroutine)
        {
            yield break;
        }

        isActiveGameStateCoroutine = true;
        gameState = kGameState.kGameStateFirstBattle;
        // ゲームをしばらくストップしてチュートリアルメッセージを表示する
        TimeScaleManager.Instance.SetTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStateWaitGameStart);
        // The game stays here, slowed by the WaitGameStart time-scale state with the tutorial
        // shown, until something calls PlayGame to enter BattleState.
        SetGameUIActive(firstBattleUITop, true, true);
        SetGameUIActive(firstBattleUIBottom, true, true);
        isActiveGameStateCoroutine = false;
    }
    
    // バトルフェーズ
    private IEnumerator BattleState()
    {
        if (isActiveGameStateCoroutine)
        {
            yield break;
        }
        isActiveGameStateCoroutine = true;
        // The previous state is kept so the UI below can animate out the tutorial panels only when
        // they are actually on screen.
        kGameState prevGameState = gameState;
        gameState = kGameState.kGameStateBattle;

        // The play count goes up once per battle start, before it is sent to analytics.
        GameData.Instance.playCount++;
        GameUtil.AnalyticsSendPlayCount();
        // ゲームをとめてるかもしれないのでタイムスケールステートを元に戻す
        TimeScaleManager.Instance.RemoveTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStateWaitGameStart);

        // everyplay
        if (isSupportedEveryplay)
        {
            // Recording starts only when support was confirmed. Every exit path stops it through
            // EveryPlayStopRecording.
            Everyplay.SetMaxRecordingMinutesLength(kEveryPlayRecordingMinutesLength);
            Everyplay.StartRecording();
        }

        // UI更新
        if (prevGameState == kGameState.kGameStateFirstBattle)
        {
            // Coming from the tutorial, its panels animate away and the battle UI animates in.
            // From a direct start, both switch instantly.
            SetGameUIActive(firstBattleUITop, false, true);
            SetGameUIActive(firstBattleUIBottom, false, true);
            SetGameUIActive(battleUI, true, true);
        }
        else
        {
            SetGameUIActive(firstBattleUITop, false, false);
            SetGameUIActive(firstBattleUIBottom, false, false);
            SetGameUIActive(battleUI, true, false);
        }
        SetGameUIActive(battleReadyUI, false, false);
        SetGameUIActive(battleControlUI, true, false);
        // Clearing this makes every later ready state go straight to battle.
        GameData.Instance.firstBattle = false;

        // イベント送信
        GameEventSender.Instance.GameStartEvent();
        //ゲーム開始時、ヒーローを一度ブレーキで固定する
        GetComponent<HeroPoseSetter>().BrakeJoint();

        isActiveGameStateCoroutine = false;
    }
    
    // 勝利フェーズ
    private IEnumerator VictoryState()
    {
        if (isActiveGameStateCoroutine)
        {
            yield break;
        }
        isActiveGameStateCoroutine = true;
        gameState = kGameState.kGameStateVictory;

        // The win event is sent here, so HeroWinState later sees gameState as Victory and skips
        // sending it again.
        GameEventSender.Instance.GameEndEvent(true);

        // Setting this before the first yield makes any further HeroWin or HeroDead call return
        // false right away.
        heroWin = true;
        SetGameUIActive(battleControlUI, false, false);
        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kJingle, SEPlayer.Key.kHeroWin);
        SetGameUIActive(victoryUI, true, false);

        // Victory
        GameObject victoryPrefab = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/Victory");
        // The victory effect is loaded from Resources and placed under the Victory child of
        // victoryUI, with zeroed position and unit scale.
        GameObject victory = Instantiate(victoryPrefab) as GameObject;
        victory.transform.SetParent(victoryUI.transform.FindChild("Victory"));
        victory.transform.localPosition = Vector3.zero;
        victory.transform.localScale = Vector3.one;
        
        Animator victoryAnim = victory.GetComponent<Animator>();
        // This polls every frame until the layer 0 animation reaches its end, then adds one more
        // second before the unlock checks.
        while (victoryAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
        {
            yield return 0;
        }
        yield return new WaitForSeconds(1f);

        // 新規解放チェック
        bool isLastStage = (GameData.Instance.stageIdx >= 4);
        // Worked example: with stageIdx 4, difficulty 0 and villain 1, both flags are true. That
        // unlocks difficulty 1 for villain 1 and villain 2 on difficulty 0.
        bool isNewMode = isLastStage && GameData.Instance.difficultyIdx < 2;
        bool isNewVillain = isLastStage && GameData.Instance.difficultyIdx == 0 && GameData.Instance.villainIdx < 4;

        if (isNewMode) {
            int difficultyIdx = GameData.Instance.difficultyIdx + 1;
            int villainIdx = GameData.Instance.villainIdx;
            // A flag stays true only when the unlock is new. An unlock that is already set shows
            // no card.
            if (GameData.Instance.GetVillainUnLock(difficultyIdx, villainIdx)) {
                isNewMode = false; // 既に解放制限済み
            } else {
                GameData.Instance.SetVillainUnLock(difficultyIdx, villainIdx, true);
                // Analytics is sent only when reading the flag back shows the set took effect.
                if (GameData.Instance.GetVillainUnLock(difficultyIdx, villainIdx) == true) {
                    GameUtil.AnalyticsSendUnLockCount(difficultyIdx, villainIdx);
                }
            }
        }

        if (isNewVillain) {
            int difficultyIdx = GameData.Instance.difficultyIdx;
            int villainIdx = GameData.Instance.villainIdx + 1;
            if (GameData.Instance.GetVillainUnLock(difficultyIdx, villainIdx)) {
                isNewVillain = false; // 既に解放制限済み
            } else {
                GameData.Instance.SetVillainUnLock(difficultyIdx, villainIdx, true);
                if (GameData.Instance.GetVillainUnLock(difficultyIdx, villainIdx) == true) {
                    GameUtil.AnalyticsSendUnLockCount(difficultyIdx, villainIdx);
                }
            }
        }

        // The all-stages-cleared record is written only once, on the first final-stage clear for
        // this difficulty and villain.
        if (isLastStage) {
            int difficultyIdx = GameData.Instance.difficultyIdx;
            int villainIdx = GameData.Instance.villainIdx;
            // 最終ステージクリアテーブルに書き込み
            if (GameData.Instance.GetVillainAllStageCleared(difficultyIdx, villainIdx) == false) {
                GameData.Instance.SetVillainAllStageCleared(difficultyIdx, villainIdx, true);
            }
        }

        // キャラ（悪役）専用開放の処理 ハード以上のネクストキャラが未開放で、Normalフラグも未開放の場合のみ
        if (!isNewVillain && isLastStage && GameData.Instance.difficultyIdx == 0) {
            // This runs when the next villain was not freshly unlocked above. It sets the flag
            // through the NoValidCheck accessors and sends analytics only when the read-back shows
            // it is now set.
            int difficultyIdx = GameData.Instance.difficultyIdx;
            int villainIdx = GameData.Instance.villainIdx + 1;
            if (GameData.Instance.GetVillainUnLockNoValidCheck(difficultyIdx, villainIdx) == false) {
                GameData.Instance.SetVillainUnLockNoValidCheck(difficultyIdx, villainIdx, true);
                if (GameData.Instance.GetVillainUnLockNoValidCheck(difficultyIdx, villainIdx) == true) {
                    GameUtil.AnalyticsSendUnLockCount(difficultyIdx, villainIdx);
                }
            }
        }

        // 解放UI
        int cardNum = 0;
        // cardNum picks the layout root. One card uses CardRoot1 and two cards use CardRoot2, and
        // cards fill its children in order.
        if (isNewMode) {
            cardNum++;
        }
        if (isNewVillain) {
            cardNum++;
        }

        if (0 < cardNum) {
            string[] cardRootNameTable = {
                "CardRoot1",
                "CardRoot2",
                "CardRoot3",
            };
            // In the example above, cardNum is 2, so the villain card goes to CardRoot2's child 0
            // and the mode card to child 1.
            GameObject cardRoot = victoryUI.transform.FindChild(cardRootNameTable[cardNum-1]).gameObject;
            int cardIdx = 0;
            // Each card appears 0.4 seconds after the previous one, and the screen holds for three
            // seconds after the last.
            if (isNewVillain) {
                yield return new WaitForSeconds(0.4f);
                InstantiateCard(kCardType.kCardTypeNewVillain, cardRoot.transform.GetChild(cardIdx));
                ++cardIdx;
            }
            if (isNewMode) {
                yield return new WaitForSeconds(0.4f);
                InstantiateCard(kCardType.kCardTypeNewMode, cardRoot.transform.GetChild(cardIdx));
                ++cardIdx;
            }

            yield return new WaitForSeconds(3f);
        }

        // The UI hides with its animation, then the loop waits until victoryUI is inactive before
        // moving on.
        GUIAnimationController animationController = victoryUI.GetComponent<GUIAnimationController>();
        animationController.CheckGUIAnimation();
        SetGameUIActive(victoryUI, false, true);
        while (victoryUI.activeSelf)
        {
            yield return 0;
        }

        // レビューを書いてなかったら、レビューを促す
        if (!GameData.Instance.neverDemandedReview) {
            // The review scene loads on top of this one with the game paused. The flow carries on
            // to HeroWinState at the same time.
            TimeScaleManager.Instance.SetTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStatePause);
            SceneManager.LoadScene("ReviewScene", LoadSceneMode.Additive);
        }

        // The flag is cleared before HeroWinState starts, or its guard would drop it.
        isActiveGameStateCoroutine = false;
        StartGameCoroutine(kGameState.kGameStateHeroWin);
    }

    // ヒーロー勝利フェーズ
    private IEnumerator HeroWinState()
    {
        if (isActiveGameStateCoroutine)
        {
            yield break;
        }
        // The end event is skipped when coming from VictoryState, which already sent it, so each
        // round reports one end.
        bool isSendGameEndEvent = true;
        if (gameState == kGameState.kGameStateVictory)
        {
            isSendGameEndEvent = false;
        }

        isActiveGameStateCoroutine = true;
        gameState = kGameState.kGameStateHeroWin;

        heroWin = true;

        // ゲーム終了イベントを送信
        if (isSendGameEndEvent)
        {
            GameEventSender.Instance.GameEndEvent(true);
        }

        // 勝ったの情報を保存
        int heroIdx = GameData.Instance.heroIdx;
        int difficultyIdx = GameData.Instance.difficultyIdx;
        int villainIdx = GameData.Instance.villainIdx;
        int stageIdx = GameData.Instance.stageIdx;
        // The win is recorded per hero, difficulty, villain and stage before the stage indices are
        // moved on below.
        GameData.Instance.SetVillainDestroyed(heroIdx, difficultyIdx, villainIdx, stageIdx, true);
        GameUtil.AnalyticsSendHeroWinCount(heroIdx, difficultyIdx, villainIdx, stageIdx);

        // UI更新
        SetGameUIActive(battleControlUI, false, false);
        // On the final stage the jingle already played in VictoryState, so only a short pause is
        // used here.
        bool isLastStage = (GameData.Instance.stageIdx >= 4) ;
        if (!isLastStage)
        {
            SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kJingle, SEPlayer.Key.kHeroWin);
            yield return new WaitForSeconds(2f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (isSupportedEveryplay)
        {
            SetGameUIActive(everyPlayButton, true, true);
        }
        SetGameUIActive(battleReadyUI, true, true);
        SetGameUIActive(heroWinUI, true, true);
        // On the final stage, the result screen shows a next-villain button for whatever NextStage
        // will move to.
        if (isLastStage) {
            GameObject buttonRoot = heroWinUI.transform.FindChild("ButtonRoot").gameObject;
            GameObject nextVillain = buttonRoot.transform.FindChild("NextVillain").gameObject;
            nextVillain.SetActive(true);
                    // ネキャラ選択
                int nextVillainIdx = GameData.Instance.villainIdx + 1;
                int nextdifficultyIdx = GameData.Instance.difficultyIdx;
                // This copies the step in NextStage ahead of time. A locked or out-of-range next
                // villain moves to villain 0 of the next difficulty, and if that is locked or the
                // difficulty is past kDifficultyNum, both fall back to 0.
                if (GameData.Instance.GetVillainUnLock(nextdifficultyIdx, nextVillainIdx) == false || nextVillainIdx >= GameData.kVillainValidNum) {
                    ++nextdifficultyIdx;
                    nextVillainIdx = 0;
                }
                if (GameData.Instance.GetVillainUnLock(nextdifficultyIdx, nextVillainIdx) == false || nextdifficultyIdx >= GameData.kDifficultyNum) {
                    nextdifficultyIdx = 0;
                    nextVillainIdx = 0;
                }
            // The icon prefab name comes from GetVillainIndex of the predicted villain. The
            // difficulty shown comes from the predicted difficulty.
            GameObject prefab = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/NextVillainIcon/" + nextVillainIconName[GameData.Instance.GetVillainIndex(nextVillainIdx)]);
            GameObject iconObj = Instantiate(prefab) as GameObject;
            Transform iconRoot = nextVillain.transform.FindChild("NextVillainIcon");
            SetChildAndReset(iconRoot, iconObj.transform);
            // 難易度
            GameObject difficulty = nextVillain.transform.FindChild("Difficulty").gameObject;
            // Only the child whose position equals nextdifficultyIdx is switched on, so the
            // Difficulty node's children must be ordered by difficulty index.
            int difficultyChildIdx = 0;
            foreach(Transform difficultyChild in difficulty.transform)
            {
                difficultyChild.gameObject.SetActive(difficultyChildIdx == nextdifficultyIdx);
                ++difficultyChildIdx;
            }
            MultiImageButton nextVillainButton = nextVillain.GetComponent<MultiImageButton>();
            if(nextVillainButton != null)
            {
                nextVillainButton.ResetGraphics();
            }

            buttonRoot.GetComponent<SyncImageColor>().CheckAddList();
        }
        // GameData is advanced to the next stage and then saved, so the next load of the game
        // scene starts there.
        NextStage();
        GameData.Instance.SaveDataSave();
        isActiveGameStateCoroutine = false;
    }
    
    // ヒーロー死亡フェーズ
    private IEnumerator HeroDeadState()
    {
        if (isActiveGameStateCoroutine)
        {
            yield break;
        }
        isActiveGameStateCoroutine = true;
        gameState = kGameState.kGameStateHeroDead;

        heroDead = true;
        // Trial lives are spent before regular lives. When the last trial life goes, the hero
        // switches back to the one saved in backupHeroIdx.
        GameData.Instance.deathCount++;
        if (GameData.Instance.trialRemainingLives > 0)
        {
            GameData.Instance.trialRemainingLives--;
            // ソフトキャラ使用回数が0になったらヒーローを戻す
            if (GameData.Instance.trialRemainingLives <= 0)
            {
                GameData.Instance.trialRemainingLives = 0;
                GameData.Instance.heroIdx = GameData.Instance.backupHeroIdx; 
            }
        }
        else
        {
            // Regular lives are clamped at zero, so extra deaths never make the count negative.
            GameData.Instance.remainingLives--;
            if (GameData.Instance.remainingLives <= 0)
            {
                GameData.Instance.remainingLives = 0;
            }
        }

        // UI更新
        SetGameUIActive(battleControlUI, false, false);
        // モーションブラーのタイムスケールを元に戻すため
        motionBlur.enabled = true;

        // Slow motion starts here, and motion blur was turned on just before it for the effect.
        TimeScaleManager.Instance.SetTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStateHeroDeadSlowMotion);

        //SE再生
        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kJingle, SEPlayer.Key.kHeroDead);

        // ゲーム終了イベントを送信
        GameEventSender.Instance.GameEndEvent(false);

        // 失敗の情報を保存
        int heroIdx = GameData.Instance.heroIdx;
        int difficultyIdx = GameData.Instance.difficultyIdx;
        int villainIdx = GameData.Instance.villainIdx;
        int stageIdx = GameData.Instance.stageIdx;
        GameUtil.AnalyticsSendHeroLoseCount(heroIdx, difficultyIdx, villainIdx, stageIdx);

        // WaitForSeconds counts scaled time, so multiplying by the current time scale keeps the
        // real pause near half a second. For example, at a scale of 0.2 it waits 0.1 scaled
        // seconds, which is 0.5 real seconds.
        yield return new WaitForSeconds(0.5f * Time.timeScale);
        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kJingle, SEPlayer.Key.kHeroDead2);
        yield return new WaitForSeconds(0.5f * Time.timeScale);

        // The first slow-motion state is swapped for the second, and the wait below is scaled the
        // same way.
        TimeScaleManager.Instance.RemoveTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStateHeroDeadSlowMotion);
        TimeScaleManager.Instance.SetTimeScaleState(TimeScaleManager.kTimeScaleState.kTimeScaleStateHeroDeadSlowMotion2);
        yield return new WaitForSeconds(1f * Time.timeScale);

        // The blur is turned off and the time scale reset before the unscaled two-second wait, so
        // the wait runs at normal speed.
        motionBlur.enabled = false;
        TimeScaleManager.Instance.ResetTimeScaleState();

        yield return new WaitForSeconds(2f);

        /////////////////////////
        // カード
        if (isSupportedEveryplay)
        {
            SetGameUIActive(everyPlayButton, true, true);
        }
        // カードが表示される
        SetGameUIActive(heroDeadUIMiddle, true, true);
        // Update has been refreshing isTryAgainUI since gameState became HeroDead, so reward cards
        // are built only when no lives remain.
        if (!isTryAgainUI)
        {
            // 動画SrcURL存在確認
            bool isEnableMovieReward = AdfurikunMovieRewardUtility.instance.isPreparedMovieReward();
            // The free-coin card needs a prepared video and a network connection. Without either,
            // only one card is shown.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                isEnableMovieReward = false;
            }

            // Worked example: with a video ready, cardNum is 2, so the free-coin card goes to
            // CardRoot2's child 0 and the second card to child 1.
            int cardNum = 1;
            if (isEnableMovieReward)
            {
                cardNum++;
            }

            if (0 < cardNum) {
                string[] cardRootNameTable = {
                    "CardRoot1",
                    "CardRoot2",
                };
                GameObject cardRoot = heroDeadUIMiddle.transform.FindChild(cardRootNameTable[cardNum-1]).gameObject;
                int cardIdx = 0;
                // ムービーリワード
                if (isEnableMovieReward)
                {
                    yield return new WaitForSeconds(0.4f);
                    InstantiateCard(kCardType.kCardTypeFreeCoin, cardRoot.transform.GetChild(cardIdx));
                    ++cardIdx;
                }
                yield return new WaitForSeconds(0.4f);
                // The coin-charge card is shown while the presentation wait count is above 1 or
                // when no trial or pick-up hero exists. Otherwise one hero card is shown and the
                // presentation counter is reset.
                if (GameData.Instance.heroPresentationWaitCount > 1
                    || (!GameData.Instance.IsExistTrialHero() && !GameData.Instance.IsExistPickUpHero())) {
                    InstantiateCard(kCardType.kCardTypePlayCoinCharge, cardRoot.transform.GetChild(cardIdx));
                
                }else{
                    // ソフトキャラどちらか一つ
                    if (GameData.Instance.IsHeroPresentationTrial() && GameData.Instance.IsExistTrialHero()) {
                        InstantiateCard(kCardType.kCardTypeFreeTrial, cardRoot.transform.GetChild(cardIdx));
                    } else {
                        InstantiateCard(kCardType.kCardTypePickUpCharacter, cardRoot.transform.GetChild(cardIdx));
                    }
                    GameData.Instance.ResetHeroPresentation();
                }
                ++cardIdx;
                yield return new WaitForSeconds(0.4f);
            }
        }

        // This runs after every death, whether or not cards were shown.
        GameData.Instance.WaitHeroPresentation();
        //カードを表示した後にボタンを表示する
        SetGameUIActive(battleReadyUI, true, true);
        SetGameUIActive(heroDeadUIBottom, true, true);
        UpdateTryAgainUI(true);

        // The interstitial ad is shown only when lives remain and ads have not been removed.
        if(isTryAgainUI && GameData.Instance.removeADS == false)
        {
            AdfurikunUtility.instance.showIntersAd(this.gameObject);
        }

        GameData.Instance.SaveDataSave();
        isActiveGameStateCoroutine = false;
    }

    /// <summary>
    /// The child is placed under the root with zero local position and rotation and unit scale, so
    /// it keeps the root's layout.
    /// </summary>
    private void SetChildAndReset(Transform rootTransform, Transform childTransform) {
        childTransform.SetParent(rootTransform);
        childTransform.localPosition = Vector3.zero;
        childTransform.localScale = Vector3.one;
        childTransform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// This clones the card prefab for the given type, fills in its icon and button actions, places
    /// it under rootTransform, plays its show animations and sound, and registers its button with
    /// buttonAdapter.
    /// </summary>
    private void InstantiateCard(
        kCardType type,
        Transform rootTransform) {
        GameObject cardIcon = null;

        switch (type)
        {
        // ムービーカード
        case kCardType.kCardTypeFreeCoin:
        {
            cardIcon = Instantiate(buttonFreeCoin) as GameObject;
            Button button = cardIcon.GetComponent<Button>();
            // Without a network connection the click only removes and hides the card. With one, it
            // starts the video, turns off the lives display and all buttons, and starts the cancel
            // fallback.
            button.onClick.AddListener(() => {
                if(Application.internetReachability != NetworkReachability.NotReachable)
                {
                    PlayMovieReward();
                    
                    remainingLivesSetter.enabled = false;

                    isMovieRewardCancelCheck = true;
                    StartCoroutine(MovieRewardCancel());

                    buttonAdapter.SetEnableAll(false);
                }

                buttonAdapter.RemoveButton(button);
                cardIcon.GetComponent<GUIAnimationController>().Hide();
            });
            // Registering the button lets SetEnableAll switch it along with the others, and the
            // click handler removes it again.
            buttonAdapter.AddButton(button);
            break;
        }
        // プレイコインチャージカード
        case kCardType.kCardTypePlayCoinCharge:
        {
            // This card gets no click listener here, so its action must come from the prefab.
            cardIcon = Instantiate(buttonPlayCoinCharge) as GameObject;
            Button button = cardIcon.GetComponent<Button>();
            buttonAdapter.AddButton(button);
            break;
        }
        // ソフトキャラカード(トライアル)
        case kCardType.kCardTypeFreeTrial:
        {
            cardIcon = Instantiate(buttonFreeTrial) as GameObject;
            int idx = GameData.Instance.GetHeroPresentationTrialIndex();
            GameObject prefab = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/CardDesignHeroIcon/" + cardDesignHeroIconName[GameData.Instance.GetHeroIndex(idx)]);
            GameObject iconObj = Instantiate(prefab) as GameObject;
            Transform iconRoot = cardIcon.transform.FindChild("CardDesignHeroIcon");
            SetChildAndReset(iconRoot, iconObj.transform);
            Button button = cardIcon.GetComponent<Button>();
            button.onClick.AddListener(() => {
                // The current hero is saved so HeroDeadState or OpenCharacterSelect can restore it
                // once the trial ends. Then five trial lives are added and the scene reloads.
                GameData.Instance.backupHeroIdx = GameData.Instance.heroIdx;
                GameData.Instance.heroIdx = idx;
                GameData.Instance.trialRemainingLives += 5;

                cardIcon.GetComponent<GUIAnimationController>().Hide();
                SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kSystemButton2);
                buttonAdapter.SetEnableAll(false);
                buttonAdapter.RemoveButton(button);
                ReTryGame();
            });
            buttonAdapter.AddButton(button);
            break;
        }
        // ソフトキャラカード(ピックアップ)
        case kCardType.kCardTypePickUpCharacter:
        {
            cardIcon = Instantiate(buttonPickUpCharacter) as GameObject;
            int idx = GameData.Instance.GetHeroPresentationPickUpIndex();
            GameObject prefab = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/CardDesignHeroIcon/" + cardDesignHeroIconName[GameData.Instance.GetHeroIndex(idx)]);
            GameObject iconObj = Instantiate(prefab) as GameObject;
            Transform iconRoot = cardIcon.transform.FindChild("CardDesignHeroIcon");
            SetChildAndReset(iconRoot, iconObj.transform);
            // The price label is read for the same product ID that the click buys.
            cardIcon.GetComponentInChildren<Text>().text = Purchaser.Instance.GetPriceProductID(productID[idx]);
            Button button = cardIcon.GetComponent<Button>();
            // Clearing the listeners first keeps any handler that came with the prefab from
            // running next to the purchase.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() => {
                Purchaser.Instance.BuyProductID(productID[idx]);
            });
            // All earlier purchase handlers are replaced, so only this card reacts to a completed
            // purchase.
            Purchaser.Instance.purchaseEvent.RemoveAllListeners();
            Purchaser.Instance.purchaseEvent.AddListener((product) => {
                // The hero is taken from the purchased product ID rather than the captured idx.
                // For example, "hero03" gives 4.
                int heroIdx=GetHeroIndex(product);
                GameData.Instance.heroIdx = heroIdx;
                GameData.Instance.remainingLives += 10;
                SEPlayer.Instance.PlayAddCoin();
                cardIcon.GetComponent<GUIAnimationController>().Hide();
                buttonAdapter.SetEnableAll(false);
                buttonAdapter.RemoveButton(button);
                ReTryGame();
            });
            buttonAdapter.AddButton(button);
            break;
        }
        // ネキャラカード
        case kCardType.kCardTypeNewVillain:
        {
            cardIcon = Instantiate(cardIconNewVillain) as GameObject;
            // The next villain on the same difficulty is the one unlocked in VictoryState.
            int idx = GameData.Instance.villainIdx + 1;
            GameObject prefab = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/CardDesignVillainIcon/" + cardDesignVillainIconName[GameData.Instance.GetVillainIndex(idx)]);
            GameObject iconObj = Instantiate(prefab) as GameObject;
            Transform iconRoot = cardIcon.transform.FindChild("CardDesignVillainIcon");
            SetChildAndReset(iconRoot, iconObj.transform);
            break;
        }
        // モード解放カード
        case kCardType.kCardTypeNewMode:
        {
            // The Normal card shows when the cleared difficulty is 0, and the Hard card for any
            // other difficulty. The icon is the current villain, now unlocked on the next
            // difficulty.
            if (GameData.Instance.difficultyIdx == 0) {
                cardIcon = Instantiate(cardIconNewModeNormal) as GameObject;
            } else {
                cardIcon = Instantiate(cardIconNewModeHard) as GameObject;
            }
            int idx = GameData.Instance.villainIdx;
            GameObject prefab = (GameObject)Resources.Load("LimpHero/Prefabs/GameSystem/CardDesignVillainIcon/" + cardDesignVillainIconName[GameData.Instance.GetVillainIndex(idx)]);
            GameObject iconObj = Instantiate(prefab) as GameObject;
            Transform iconRoot = cardIcon.transform.FindChild("CardDesignVillainIcon");
            SetChildAndReset(iconRoot, iconObj.transform);
            break;
        }
        // 万が一の間違い防止
        default:
            // Returning here skips the shared setup below, which would otherwise fail on a null
            // card.
            return;
        }
        // Placement and the show animations run only after the type-specific setup has finished
        // building the card.
        SetChildAndReset(rootTransform, cardIcon.transform);
        GUIAnimation[] animations = cardIcon.GetComponents<GUIAnimation>();
        foreach(GUIAnimation v in animations)
        {
            if(v)
            {
                v.Run(GUIAnimation.AnimationType.AnimationTypeShow);
            }
        }
        MultiImageButton multiImageButton = cardIcon.GetComponent<MultiImageButton>();
        if(multiImageButton != null)
        {
            multiImageButton.ResetGraphics();
        }
        SyncImageColor syncImage = cardIcon.GetComponent<SyncImageColor>();
        if(syncImage != null)
        {
            syncImage.CheckAddList();
        }
        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kUICardShow);
    }

    private int GetHeroIndex(string product)
    {
        // The first four characters are dropped and the rest is parsed as a number plus one. This
        // throws on IDs that are shorter or not numeric.
        string characterName = product.Remove(0, 4);
        return int.Parse(characterName) + 1;
    }

    private void UpdateTryAgainUI(bool force)
    {
        Transform buttonRoot = heroDeadUIBottom.transform.FindChild("ButtonRoot");
        // When any trial or regular lives remain, the Try Again button shows; with none, the
        // Restart button shows. Outside a forced call, buttons are changed only when the state
        // flips.
        if (GameData.Instance.trialRemainingLives + GameData.Instance.remainingLives > 0)
        {
            if (force || !isTryAgainUI)
            {
                buttonRoot.FindChild("ButtonTryAgain").gameObject.SetActive(true);
                buttonRoot.FindChild("ButtonRestart").gameObject.SetActive(false);
                isTryAgainUI = true;
            }
        }
        else
        {
            if (force || isTryAgainUI)
            {
                buttonRoot.FindChild("ButtonTryAgain").gameObject.SetActive(false);
                buttonRoot.FindChild("ButtonRestart").gameObject.SetActive(true);
                isTryAgainUI = false;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Once the villain is dead, both leg bodies are woken every frame so their contacts keep
        // updating. The win is then declared when either ground check passes.
        if (!heroDead && villainController.IsDead())
        {
            heroController.heroRightReg.GetComponent<Rigidbody2D>().WakeUp();
            heroController.heroLeftReg.GetComponent<Rigidbody2D>().WakeUp();
            if (heroController.IsOnGround() || IsOnGroundHero())
            {
                HeroWin();
            }
        }
        // During the death sequence the buttons follow the lives count as it changes, for example
        // after a video reward.
        if (gameState == kGameState.kGameStateHeroDead)
        {
            UpdateTryAgainUI(false);
        }
	}

    /// <summary>
    /// ヒーローが地面にいるかチェック（無理矢理地面にいる判定にしている部分のチェック）
    /// </summary>
    /// <returns><c>true</c>, if on ground hero was ised, <c>false</c> otherwise.</returns>
    private bool IsOnGroundHero()
    {
        // This returns true when either leg collider touches any collider in groundList, the
        // connectable grounds gathered in Start.
        Collider2D rightRegCollider = heroController.heroRightReg.GetComponent<Collider2D>();
        Collider2D leftRegCollider = heroController.heroLeftReg.GetComponent<Collider2D>();
        foreach (Collider2D groundCollider in groundList)
        {
            if (rightRegCollider.IsTouching(groundCollider) ||
                leftRegCollider.IsTouching(groundCollider))
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// This goes through the same guards as any other death.
    /// </summary>
    public void RunSuicide()
    {
        HeroDead();
    }

    /// <summary>
    /// This is the way out of the tutorial pause. It is ignored while another state coroutine is
    /// running.
    /// </summary>
    public void PlayGame()
    {
        StartGameCoroutine(kGameState.kGameStateBattle);
    }

    public void ReTryGame()
    {
        // The time scale, blur and recording are reset before the fade reloads the game scene, so
        // none of them carry over.
        TimeScaleManager.Instance.ResetTimeScaleState();
        motionBlur.enabled = false;
        EveryPlayStopRecording();
        FadeManager.Instance.LoadLevel("GameScene", LoadSceneMode.Single, 1f);
    }

    public void NextStage()
    {
        // The stage index goes up by one. When it reaches kStageMax it wraps to 0 and the villain
        // advances, and a locked or out-of-range villain moves to the next difficulty, which falls
        // back to difficulty 0 and villain 0 if it is locked or out of range too.
        GameData.Instance.stageIdx = GameData.Instance.stageIdx + 1;
        if (GameData.Instance.stageIdx >= GameData.kStageMax)
        {
            GameData.Instance.stageIdx = 0;
            GameData.Instance.villainIdx = GameData.Instance.villainIdx + 1;
            if (GameData.Instance.GetVillainUnLock(GameData.Instance.difficultyIdx, GameData.Instance.villainIdx) == false 
                || GameData.Instance.villainIdx >= GameData.kVillainValidNum)
            {
                GameData.Instance.difficultyIdx = GameData.Instance.difficultyIdx + 1;
                GameData.Instance.villainIdx = 0;
            }
            if (GameData.Instance.GetVillainUnLock(GameData.Instance.difficultyIdx, GameData.Instance.villainIdx) == false ||
                GameData.Instance.difficultyIdx >= GameData.kDifficultyNum)
            {
                GameData.Instance.difficultyIdx = 0;
                GameData.Instance.villainIdx = 0;
            }
        }
    }

    //--------------------
    public bool HeroDead()
    {
        // This does nothing in debug mode or after the round has already ended.
        if (debugMode || heroDead || heroWin)
        {
            return false;
        }
       
        // The hero's camera target is removed before the death sequence starts.
        moveCenterPosition.RemoveTarget2();
        StartGameCoroutine(kGameState.kGameStateHeroDead);
        return true;
    }

    public bool HeroWin()
    {
        if (debugMode || heroDead || heroWin)
        {
            return false;
        }
        
        // The last stage index goes through VictoryState, and every earlier stage goes straight to
        // HeroWinState.
        if ((GameData.Instance.stageIdx+1) >= GameData.kStageMax)
        {
            StartGameCoroutine(kGameState.kGameStateVictory);
        }
        else
        {
            StartGameCoroutine(kGameState.kGameStateHeroWin);
        }

        // ベルトコンベアの摩擦を切る（完全に止める）ためのレイヤーマスク切り替え
        GimmickConveyorRemoveMaskHero(stage.transform);

        return true;
    }

    /// <summary>
    /// This walks the whole stage. Each object whose name contains "Conveyor" and has a
    /// SurfaceEffector2D has that one bit cleared from its collider mask, and all other bits are
    /// kept.
    /// </summary>
    private void GimmickConveyorRemoveMaskHero(Transform t) {
        if (t.name.IndexOf("Conveyor") >= 0) {
            SurfaceEffector2D cc = t.GetComponent<SurfaceEffector2D>();
            if (cc != null) {
                // "HeroRight" 0x100 256
                cc.colliderMask = cc.colliderMask & ~0x100;
            }
        }
        foreach (Transform child in t) {
            GimmickConveyorRemoveMaskHero(child);
        }
    }

    public void ShowSharingModal()
    {
        // Any running recording is stopped before the sharing screen opens, so the clip ends at
        // this point.
        EveryPlayStopRecording();
        if (isSupportedEveryplay)
        {
            Everyplay.ShowSharingModal();
        }
    }

    public void PlayLastRecording()
    {
        // The recording is stopped first so the last recording is the clip that just ended.
        EveryPlayStopRecording();
        if (isSupportedEveryplay)
        {
            Everyplay.PlayLastRecording();
        }
    }

    public void PlayMovieReward()
    {
        AdfurikunMovieRewardUtility.instance.playMovieReward();
    }
    
    public void OpenCharacterSelect()
    {
        // Leaving for character select ends an active trial, giving back the saved hero and
        // dropping the unused trial lives.
        if (GameData.Instance.trialRemainingLives > 0)
        {
            GameData.Instance.trialRemainingLives = 0;
            GameData.Instance.heroIdx = GameData.Instance.backupHeroIdx;
        }
        FadeManager.Instance.LoadLevel("CharacterSelectScene", LoadSceneMode.Single, 1f);
    }

    //----------------------
    public void ChangeDebugMode()
    {
        // Each call flips the mode, so two calls return to normal play.
        debugMode = !debugMode;
    }

    public bool IsDebugMode()
    {
        return debugMode;
    }

    public void DebugVillainDestroy()
    {
        // This passes straight to the villain controller cached in Start.
        villainController.DebugVillainDestroy();
    }
}
