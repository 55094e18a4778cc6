/*
 * Sets up the save-data display and gives SaveLoadManager one shared callback for load, save and
 * delete. That callback logs whether the operation succeeded and refreshes the display without
 * forcing it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// TestSaveLoad
/// </summary>
public class TestSaveLoad : MonoBehaviour
{
	[SerializeField]
	SaveLoadManager saveLoadManager;

	[SerializeField]
	Text saveDataText;

	void Start ()
	{
		// The first refresh is forced; refreshes from callbacks and from OnChangeData are not.
		UpdateSaveDataText(true);
		SaveLoadManager.Callback callback = (success) =>
		{
			Utils.Log("callback: " + success);
			UpdateSaveDataText(false);
		};
		saveLoadManager.OnLoadedCallback = callback;
		saveLoadManager.OnSavedCallback = callback;
		saveLoadManager.OnDeletedCallback = callback;
	}

	public void OnChangeData()
	{
		UpdateSaveDataText(false);
	}

	void UpdateSaveDataText(bool force)
	{
		string text = saveLoadManager.GetSaveData.ToString();
		if (force || saveDataText.text != text)
		{
			saveDataText.text = text;
		}
	}

	static string Reverse(string str)
	{
		// The string is reversed one char at a time, so a surrogate pair would end up with its
		// halves in swapped order.
		char[] chars = str.ToCharArray();
		System.Array.Reverse(chars);
		return new string(chars);
	}
}
