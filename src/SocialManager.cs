/*
 * Opens the mail client and the store page through Application.OpenURL, and the leaderboard
 * through Unity's Social API.
 */
using UnityEngine;

/// <summary>
/// Email, store review and leaderboard links.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    public string Email;

    public void SendEmail()
    {
        Application.OpenURL("mailto:" + Email);
    }

    public void OpenReview()
    {
        // Every platform but iPhone, the editor included, gets the Android link.
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? Config.IOSAppUrl : Config.AndroidAppUrl);
    }

    public void ShowBestScoreLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }
}
