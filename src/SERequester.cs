/*
 * Lets UI events request sound effects from the shared SEPlayer on its standard channel, either by
 * key name or through fixed button sounds.
 */
using UnityEngine;

public class SERequester : MonoBehaviour {

    public void Play(string keyName)
    {
		// Enum.Parse throws on a name that matches no Key; kNone parses but plays nothing.
		SEPlayer.Key key = (SEPlayer.Key)System.Enum.Parse(typeof(SEPlayer.Key), keyName);

		if (key == SEPlayer.Key.kNone) {
			return;
		}
        
		SEPlayer.Instance.PlayOneShot (SEPlayer.Channel.kStandard, key);
    }

    //UI操作音
    public void PlaySystemButtonSE()
    {
        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kSystemButton);
    }
    
    public void PlaySystemDecisionButtonSE()
    {
        SEPlayer.Instance.PlayOneShot(SEPlayer.Channel.kStandard, SEPlayer.Key.kSystemButton2);
    }
}
