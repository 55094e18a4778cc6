/*
 * Keeps a lives counter in step with GameData, showing trial lives instead of normal lives
 * whenever any remain. While trial lives are shown, the add-lives button is swapped for the trial
 * icon.
 */
using UnityEngine;

public class RemainingLivesSetter : MonoBehaviour {

    public NumberCounter counter;
    public GameObject addRemainingLivesButton;
    public GameObject trialRemainingLivesIcon;
    /// <summary>
    /// True while the trial UI is shown. Update compares against it so SetActive is called only
    /// when the mode changes.
    /// </summary>
    private bool isTrial;

    // Use this for initialization
    void Start () {
        if (GameData.Instance.trialRemainingLives > 0)
        {
            counter.SetValue(GameData.Instance.trialRemainingLives, true);
        }
        else
        {
            counter.SetValue(GameData.Instance.remainingLives, true);
        }

        // Start always begins in normal mode; if trial lives are present, the first Update
        // switches the button and icon over.
        addRemainingLivesButton.SetActive(true);
        trialRemainingLivesIcon.SetActive(false);
        isTrial = false;
    }
	
	// Update is called once per frame
	void Update () {
        // Trial lives take precedence. With trialRemainingLives 2 and remainingLives 5 the counter
        // shows 2, and it falls back to 5 once trial lives reach 0.
        if (GameData.Instance.trialRemainingLives > 0)
        {
            counter.SetValue(GameData.Instance.trialRemainingLives, false);
            if (!isTrial)
            {
                addRemainingLivesButton.SetActive(false);
                trialRemainingLivesIcon.SetActive(true);
                isTrial = true;
            }
        }
        else
        {
            counter.SetValue(GameData.Instance.remainingLives, false);
            if (isTrial)
            {
                addRemainingLivesButton.SetActive(true);
                trialRemainingLivesIcon.SetActive(false);
                isTrial = false;
            }
        }
    }
}
