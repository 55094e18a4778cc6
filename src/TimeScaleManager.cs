/*
 * Singleton kept across scene loads that sets Time.timeScale from a bit set of active states.
 * Every Set, Remove or Reset call recomputes it, and the first active flag wins in this order:
 * pause, wait for start, dead slow motion, second slow motion.
 */
using UnityEngine;

public class TimeScaleManager : MonoBehaviour {
	public int timeScaleState;

	const float kHeroDeadSlowMotionTimeScale = 0.05f;
	const float kHeroDeadSlowMotionTimeScale2 = 0.40f;
	
	/// <summary>
	/// Copies created by later scene loads destroy themselves in Awake, so Instance stays the first
	/// one.
	/// </summary>
	public static TimeScaleManager Instance{get; private set; }

	//システムの時間管理を行うstate
	public enum kTimeScaleState{
    	kTimeScaleStateNone = 0,
    	kTimeScaleStatePause = 1 << 0,
    	kTimeScaleStateWaitGameStart = 1 << 1,
        kTimeScaleStateHeroDeadSlowMotion = 1 << 2,
        kTimeScaleStateHeroDeadSlowMotion2 = 1 << 3,
	};
    public void Awake () {
        //既にインスタンスが存在した場合はシーン上の自分を削除して処理中断
        if (Instance != null) {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        DontDestroyOnLoad(gameObject);
    }
    private void UpdateTimeScale(){
       	// Example: with dead slow motion (4) and pause (1) both set, the state is 5 and the scale
       	// is 0; removing pause leaves 4 and gives 0.05.
       	if((timeScaleState & (int)kTimeScaleState.kTimeScaleStatePause) != 0){
    		Time.timeScale = 0;
    	}else 	if((timeScaleState & (int)kTimeScaleState.kTimeScaleStateWaitGameStart) != 0){
    		Time.timeScale = 0;
    	}else	if((timeScaleState & (int)kTimeScaleState.kTimeScaleStateHeroDeadSlowMotion) != 0){
    		Time.timeScale = kHeroDeadSlowMotionTimeScale;
    	}else	if((timeScaleState & (int)kTimeScaleState.kTimeScaleStateHeroDeadSlowMotion2) != 0){
    		Time.timeScale = kHeroDeadSlowMotionTimeScale2;
    	}else{
    		Time.timeScale = 1;
    	}
    }
    // 現在のスロー状態を解除
	public void ResetTimeScaleState()
	{
		timeScaleState = 0;
		UpdateTimeScale();
	}
	// 現在のスロー状態から新しい状態を追加
	public void SetTimeScaleState(kTimeScaleState state)
	{
		timeScaleState |= (int)state;
		UpdateTimeScale();
	}
	// 現在のスロー状態から特定の状態を解除
	public void RemoveTimeScaleState(kTimeScaleState state)
	{
		timeScaleState &= ~(int)state;
		UpdateTimeScale();
	}
}
