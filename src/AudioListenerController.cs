/*
 * Mutes or unmutes all game audio every frame: the global listener volume is 1 only while sound is
 * enabled in GameData and no reward movie is playing, otherwise 0.
 */
using UnityEngine;

public class AudioListenerController : MonoBehaviour
{
    void Start()
    {
        UpdateVolume();
    }

    void Update()
    {
        UpdateVolume();
    }

    private void UpdateVolume()
    {
        int volume;
        if (GameData.Instance.enableSound && !GameData.Instance.movieRewardPlaying)
        {
            volume = 1;
        }
        else
        {
            volume = 0;
        }
        AudioListener.volume = volume;
    }
}
