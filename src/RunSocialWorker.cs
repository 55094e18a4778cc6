/*
 * Takes a screenshot and, once the file appears on disk, opens a share chooser with a fixed
 * hashtag message, a link and the image.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class RunSocialWorker : MonoBehaviour {

    bool isRunning;

    public void Run()
    {
		// Random.Range with ints excludes the upper bound, so the names run from screenshot1.png
		// to screenshot9999.png.
		string fileName = "screenshot" + Random.Range(1, 10000) + ".png";
		StartCoroutine(CaptureScreenshotAndSend(fileName));
    }

    IEnumerator CaptureScreenshotAndSend(string fileName)
    {
        // isRunning is checked inside the coroutine, so a second Run during a capture starts a
        // coroutine that ends at once.
        if (isRunning)
        {
            yield break;
        }

        isRunning = true;

        string filePath = Path.Combine(Application.persistentDataPath, fileName);
		Application.CaptureScreenshot(fileName);

        // Wait for screenshot to save to the file system
        while (!File.Exists(filePath))
        {
            // Polls once per frame until the file exists at persistentDataPath, with no timeout;
            // isRunning stays set until the file appears.
            yield return null;
        }

        string msg = "#LIMP_HEROES ";
		string url = "http://www.studio.example/game";
        SWorker.SocialWorker.CreateChooser(msg + url, filePath, null);

        isRunning = false;
    }
}
