/*
 * Sets the four debug dropdowns to the current hero, villain, stage and difficulty indices from
 * GameData, so each dropdown's options must be ordered by index; assigning value also raises
 * onValueChanged when it differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenuSetter : MonoBehaviour
{
    public Dropdown heroSelect;
    public Dropdown villainSelect;
    public Dropdown stageSelect;
    public Dropdown difficultySelect;
    // Use this for initialization
    void Start ()
    {
        heroSelect.value        = GameData.Instance.heroIdx;
        villainSelect.value     = GameData.Instance.villainIdx;
        stageSelect.value       = GameData.Instance.stageIdx;
        difficultySelect.value  = GameData.Instance.difficultyIdx;
    }
}
