/*
 * Holds game-wide tuning values as mutable static fields: player jump and speed limits, ad
 * rewards, the rate-us thresholds, shop packs and store links.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class Config
{

    #region Player

    [Header("Player")]
    public static float JumpForce = 20;
    public static float MinJumpForce = 10;
    public static float MaxJumpForce = 15;

    public static float MaxTimeToHeldJump = 0.35f;
    public static float SlidingAddSpeed = 3f;
    public static float SlidingTime = 0.5f;

    public static float AddMoovingSpeedPerStyle = 1.5f;

    public static float MinMoovingSpeed = 6.8f;
    public static float MaxMoovingSpeed = 10f;

    [Header("Game Resources")]
    public static int CoinsToAddForVideoAds = 2;
    public static int MangasToAddForVideoAds = 2;

    #endregion

    #region Game Config
    [Header("Game Config")]
    public static int[] ShowRateUsPopup = { 3, 15, 25, 45, 60 };
    #endregion

    #region Shop

    [Header("Shop")]
    public static int Pack1CoinsAmount = 5;
    public static int Pack2CoinsAmount = 25;
    public static int Pack3CoinsAmount = 50;
    public static float Pack1Price = 1.99f;
    public static float Pack2Price = 2.99f;
    public static float Pack3Price = 3.99f;

    #endregion

    public enum CurrencyTypes
    {
        Coins,
        Manga
    }

    /// <summary>
    /// Built once, when the class is first used, from the app identifier at that moment.
    /// </summary>
    public static string AndroidAppUrl = "market://details?id=" + Application.identifier;
    public static string IOSAppUrl;
}
