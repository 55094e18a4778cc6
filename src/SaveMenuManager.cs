/*
 * Drives the cloud save menu. Start asks the SaveLoadManager to sign in to Google Play Games, and
 * Update keeps the save and load buttons enabled only while signed in. A button press sets
 * isRunning, disables all buttons, registers a completion callback on the manager and starts the
 * cloud operation. That callback opens a result scene additively, clears isRunning and re-enables
 * the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SceneManagement;

// セーブメニューの管理クラス
public class SaveMenuManager : MonoBehaviour
{
    public ButtonAdapter buttonAdapter;
    public Button saveButton;
    public Button loadButton;

    // 実行中か
    private bool isRunning = false;

    void Start()
    {
        // Google Play Gameサービスへのログイン
        GameData.Instance.GetSaveLoadManager().CloudAuthenticate();
    }

    void Update()
    {
        // While an operation runs, button state is left alone, so the buttons stay as the running
        // operation set them until its callback fires.
        if (isRunning == false)
        {
            // ログイン中か
            if (GameData.Instance.GetSaveLoadManager().IsAuthenticated == false)
            {
                saveButton.enabled = false;
                loadButton.enabled = false;
            }
            else
            {
                saveButton.enabled = true;
                loadButton.enabled = true;
            }
        }
    }

    /// <summary>
    /// クラウド保存データのロード
    /// </summary>
    public void CloudLoad()
    {
        // Blocks a second press until the current operation's callback clears the flag.
        if (isRunning)
        {
            return;
        }
        isRunning = true;

        // ログイン中チェック
        if (GameData.Instance.GetSaveLoadManager().IsAuthenticated == false)
        {
            isRunning = false;
            return;
        }
        // The callback registered below is assigned, not added, so it replaces any earlier load
        // callback on the shared manager.
        buttonAdapter.SetEnableAll(false);

        // ロード完了時のコールバック登録
        GameData.Instance.GetSaveLoadManager().OnLoadedCallback = delegate(bool successful)
        {
            if (successful == true)
            {
                // ロードに成功したら
                CloudLoadSuccessful();
            }
            else
            {
                // 失敗したら
                CloudLoadFailed();
            }

            buttonAdapter.SetEnableAll(true);
        };

        // クラウドデータのロードを実行
        GameData.Instance.GetSaveLoadManager().CloudLoad();
    }

    /// <summary>
    /// クラウド保存データのセーブ
    /// </summary>
    public void CloudSave()
    {
        if (isRunning)
        {
            return;
        }
        isRunning = true;

        // ログイン中チェック
        if (GameData.Instance.GetSaveLoadManager().IsAuthenticated == false)
        {
            isRunning = false;
            return;
        }
        buttonAdapter.SetEnableAll(false);

        // セーブ完了時のコールバック登録
        GameData.Instance.GetSaveLoadManager().OnSavedCallback = delegate(bool successful)
        {
            if (successful == true)
            {
                // セーブに成功したら
                CloudSaveSuccessful();
            }
            else
            {
                // 失敗したら
                CloudSaveFailed();
            }
            buttonAdapter.SetEnableAll(true);
        };

        // クラウドデータのセーブを実行
        GameData.Instance.GetSaveLoadManager().CloudSave();
    }

    /// <summary>
    /// クラウドからのロードに成功した時の処理
    /// </summary>
    public void CloudLoadSuccessful()
    {
        isRunning = false;
        // Set only after the cloud data has already been merged into memory.
        GameData.Instance.firstBattle = true;
        // Additive loading keeps this menu scene alive underneath the result scene.
        SceneManager.LoadScene("LoadSuccessfulScene", LoadSceneMode.Additive);
    }

    /// <summary>
    /// クラウドからのロードに失敗した時の処理
    /// </summary>
    public void CloudLoadFailed()
    {
        isRunning = false;
        SceneManager.LoadScene("LoadFailedScene", LoadSceneMode.Additive);
    }

    /// <summary>
    /// クラウドへのセーブに成功した時の処理
    /// </summary>
    public void CloudSaveSuccessful()
    {
        isRunning = false;
        SceneManager.LoadScene("SaveSuccessfulScene", LoadSceneMode.Additive);
    }

    /// <summary>
    /// クラウドへのセーブ失敗時の処理
    /// </summary>
    public void CloudSaveFailed()
    {
        isRunning = false;
        SceneManager.LoadScene("SaveFailedScene", LoadSceneMode.Additive);
    }
}
