/*
 * Keeps a single instance alive across scene loads and stores per-key launch counts in
 * PlayerPrefs, saving to disk on each increment.
 */
using UnityEngine;

public class LaunchTracker : MonoBehaviour
{
    public static LaunchTracker Instance { get; private set; }

    private void Awake()
    {
        // A later copy destroys its own GameObject before touching Instance, so the first one
        // stays the only instance.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void IncrementLaunchCount(string appId)
    {
        // PlayerPrefsから現在のカウントを取得(なければ0)
        int count = PlayerPrefs.GetInt(appId, 0);

        // カウントを増やす
        count++;

        // 保存
        PlayerPrefs.SetInt(appId, count);
        PlayerPrefs.Save();
    }

    public int GetLaunchCount(string appId)
    {
        return PlayerPrefs.GetInt(appId, 0);
    }
}
