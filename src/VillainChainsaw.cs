/*
 * Starts the looping chainsaw sound when any collision begins on this object, and stops it when
 * any collision ends.
 */
using UnityEngine;

public class VillainChainsaw : MonoBehaviour {
    void OnCollisionEnter2D(Collision2D collision)
    {
        SEPlayer.Instance.PlayLoop(SEPlayer.Channel.kVillainLoopSound, SEPlayer.Key.kChainsaw, true);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        SEPlayer.Instance.Stop(SEPlayer.Channel.kVillainLoopSound, SEPlayer.Key.kChainsaw);
    }
}
