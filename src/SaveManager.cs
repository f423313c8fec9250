/*
 * Each Load reads one PlayerPrefs key and each Save writes it, so those values outlive the app.
 * The two session counters are plain properties, which GameManager clears through
 * ResetAmountsInSession when a run starts.
 */
using UnityEngine;

/// <summary>
/// Progress and settings kept in PlayerPrefs, plus the coins and mangas picked up in the current
/// run, which are kept in memory only.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    /// <summary>
    /// These strings are the stored keys, so renaming one leaves earlier saves unread.
    /// </summary>
    private const string CoinsKey = "Coins";
    private const string MangasKey = "Mangas";
    private const string BestScoreKey = "BestScore";
    private const string GamesPlayedKey = "GamesPlayed";
    private const string SoundsEnabledKey = "SoundsEnabled";
    private const string MusicEnabledKey = "MusicEnabled";
    private const string DontShowRateUsKey = "DontShowRateUs";

    public int CoinsAmountInSession { get; private set; }
    public int MangasAmountInSession { get; private set; }

    public int LoadCoins()
    {
        // PlayerPrefs.GetInt gives 0 for a key never written, so coins, mangas, best score and
        // games played all start at 0.
        return PlayerPrefs.GetInt(CoinsKey);
    }

    public void SaveCoins(int coins)
    {
        PlayerPrefs.SetInt(CoinsKey, coins);
    }

    public int LoadMangas()
    {
        return PlayerPrefs.GetInt(MangasKey);
    }

    public void SaveMangas(int mangas)
    {
        PlayerPrefs.SetInt(MangasKey, mangas);
    }

    public int LoadBestScore()
    {
        return PlayerPrefs.GetInt(BestScoreKey);
    }

    public void SaveBestScore(int score)
    {
        PlayerPrefs.SetInt(BestScoreKey, score);
    }

    public int LoadGamesPlayedAmount()
    {
        return PlayerPrefs.GetInt(GamesPlayedKey);
    }

    public void AddGamesPlayedAmount()
    {
        // Read, add one, write: a first run reads 0 and stores 1. GameManager checks for 0 before
        // calling this, which is how the tutorial shows only once.
        PlayerPrefs.SetInt(GamesPlayedKey, LoadGamesPlayedAmount() + 1);
    }

    /// <summary>
    /// Sounds and music are on until the player turns them off.
    /// </summary>
    public bool LoadSoundsEnabled()
    {
        // The default of 1 makes a missing key read as on, and any stored value other than 1 reads
        // as off.
        return PlayerPrefs.GetInt(SoundsEnabledKey, 1) == 1;
    }

    public void SaveSoundsEnabled(bool enabled)
    {
        PlayerPrefs.SetInt(SoundsEnabledKey, enabled ? 1 : 0);
    }

    public bool LoadMusicEnabled()
    {
        return PlayerPrefs.GetInt(MusicEnabledKey, 1) == 1;
    }

    public void SaveMusicEnabled(bool enabled)
    {
        PlayerPrefs.SetInt(MusicEnabledKey, enabled ? 1 : 0);
    }

    public bool LoadDontShowRateUs()
    {
        // With no default, a missing key gives 0, so the prompt stays allowed; nothing in this
        // class sets the key back.
        return PlayerPrefs.GetInt(DontShowRateUsKey) == 1;
    }

    public void SaveDontShowRateUs()
    {
        PlayerPrefs.SetInt(DontShowRateUsKey, 1);
    }

    public void AddCoinsAmountInSession()
    {
        CoinsAmountInSession++;
    }

    public void AddMangasAmountInSession()
    {
        MangasAmountInSession++;
    }

    public void ResetAmountsInSession()
    {
        CoinsAmountInSession = 0;
        MangasAmountInSession = 0;
    }
}
