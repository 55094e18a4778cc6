/*
 * Keeps one sender that lasts across scene loads and broadcasts game events to every registered
 * receiver, in the order they registered. Each broadcast calls receiver methods directly, so
 * receivers that have been disabled still get later signals.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEventSender : MonoBehaviour {
    public static GameEventSender Instance { get; private set; }

    /// <summary>
    /// The same receiver can be added more than once, and Remove takes out only the first match.
    /// </summary>
    private List<GameEventReceiver> receiverList = new List<GameEventReceiver>();

    private void ClearReceiverList() {
        receiverList.Clear();
    }

    public void AddReceiver(GameEventReceiver receiver) {
        receiverList.Add(receiver);
    }

    public void RemoveReceiver(GameEventReceiver receiver) {
        receiverList.Remove(receiver);
    }


    public void GameReadyEvent() {
        foreach (GameEventReceiver receiver in receiverList) {
            receiver.GameReadyEvent();
        }
    }

    public void GameStartEvent() {
        foreach (GameEventReceiver receiver in receiverList) {
            receiver.GameStartEvent();
        }
    }

    public void GameEndEvent(bool win) {
        foreach (GameEventReceiver receiver in receiverList) {
            receiver.GameEndEvent(win);
        }
    }

    public void VillainDeadEvent() {
        foreach (GameEventReceiver receiver in receiverList) {
            receiver.VillainDeadEvent();
        }
    }


    void Awake() {
        // A duplicate sender destroys its own object and empties the surviving instance's receiver
        // list.
        if (Instance != null) {
            Destroy(gameObject);
            Instance.ClearReceiverList();
        } else {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Instance.ClearReceiverList();
        }
    }
}
