/*
 * Static helpers for logging and screen capture. On Android every log message gets the "App: "
 * prefix so the game's lines stand apart in the device log; elsewhere messages pass through
 * unchanged.
 */
using UnityEngine;

/// <summary>
/// 汎用関数
/// </summary>
public class Utils
{
    public static readonly string AndroidFilterTag = "App: ";

    public static string AppendFilter(string str)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            str = AndroidFilterTag + str;
        }
        return str;
    }

    /// <summary>
    /// ログ
    /// </summary>
    /// <param name="string">ログ出力する文字列</param>
    public static void Log(string format, params object[] args)
    {
        // The prefixed text is still the format string, so braces in it are read as placeholders
        // for args.
        Debug.LogFormat(AppendFilter(format), args);
    }

    /// <summary>
    /// 警告型ログ
    /// </summary>
    /// <param name="string">警告ログ出力する文字列</param>
    public static void LogWarning(string format, params object[] args)
    {
        Debug.LogWarningFormat(AppendFilter(format), args);
    }

    /// <summary>
    /// エラー型ログ
    /// </summary>
    /// <param name="string">エラー出力する文字列</param>
    public static void LogError(string format, params object[] args)
    {
        Debug.LogErrorFormat(AppendFilter(format), args);
    }

    public static Texture2D CaptureScreenshot()
    {
        var texture = new Texture2D(Screen.width, Screen.height);
        // ReadPixels copies from the currently active render target, so what is captured depends
        // on when in the frame this runs; Apply then uploads the pixels.
        texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        Utils.Log("Captured screen: " + texture);
        return texture;
    }
}
