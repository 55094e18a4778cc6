/*
 * Passes game lifecycle signals from the shared sender on to UnityEvents assigned in the
 * inspector. The receiver registers itself with the sender in Awake and unregisters in OnDestroy.
 * When useActiveControl is set, the ready and end signals disable every MonoBehaviour on the root
 * object and all of its descendants, this one included, and start enables them again.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventReceiver : MonoBehaviour {
    public UnityEvent gameReadyEvent;
    public UnityEvent gameStartEvent;
    public UnityEvent gameEndEvent;
    public UnityEvent heroWinEvent;
    public UnityEvent heroDeadEvent;
    public UnityEvent villainDeadEvent;
    public bool useActiveControl = true;

    private void SetBehaviourEnabled(Transform trans, bool enable) {
        MonoBehaviour[] components = trans.GetComponents<MonoBehaviour>();
        foreach (MonoBehaviour mono in components) {
            mono.enabled = enable;
        }
    }

    /// <summary>
    /// Recurses depth-first, so every descendant at any depth is toggled, not only direct children.
    /// </summary>
    private void SetChildBehaviourEnabled(Transform trans, bool enable) {
        foreach (Transform tr in trans) {
            SetBehaviourEnabled(tr, enable);
            SetChildBehaviourEnabled(tr, enable);
        }
    }


    public void GameReadyEvent() {
        gameReadyEvent.Invoke();
        if (useActiveControl) {
            // The event fires before components are disabled, so its listeners still run while
            // enabled.
            SetBehaviourEnabled(transform.root, false);
            SetChildBehaviourEnabled(transform.root, false);
        }
    }

    public void GameStartEvent() {
        gameStartEvent.Invoke();
        if (useActiveControl) {
            SetBehaviourEnabled(transform.root, true);
            SetChildBehaviourEnabled(transform.root, true);
        }
    }

    public void GameEndEvent(bool win) {
        gameEndEvent.Invoke();

        // gameEndEvent always fires first; then exactly one of heroWinEvent or heroDeadEvent
        // fires, chosen by win.
        if (win) {
            heroWinEvent.Invoke();
        } else {
            heroDeadEvent.Invoke();
        }
        if (useActiveControl) {
            SetBehaviourEnabled(transform.root, false);
            SetChildBehaviourEnabled(transform.root, false);
        }
    }

    public void VillainDeadEvent() {
        villainDeadEvent.Invoke();
    }

    void Awake() {
        // Needs a GameEventSender to have run its Awake already, since Instance stays null until
        // then.
        GameEventSender.Instance.AddReceiver(this);
    }

    void OnDestroy() {
        GameEventSender.Instance.RemoveReceiver(this);
    }

}
