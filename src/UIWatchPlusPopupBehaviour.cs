/*
 * Popup offering a rewarded video for coins or mangas. SetUp chooses the currency and whether the
 * player is mid-game, and shows the matching text. The game is paused while the popup is active.
 * Watching hides the popup, which runs OnDisable and lifts the pause, then shows the ad. Only a
 * Finished result grants the reward, opens the congratulation popup and refreshes either the
 * in-game counter or the dead-panel amount, depending on _inGame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class UIWatchPlusPopupBehaviour : MonoBehaviour
{
    public GameObject CongratPopup;
    public Button WatchVideoButton;
    public Button CloseButton;

    public Text MangasText;
    public Text CoinsText;

    /// <summary>
    /// Both fields keep their default values until SetUp is called, and HandleAddReward reads them
    /// when the ad finishes.
    /// </summary>
    private Config.CurrencyTypes _type;
    private bool _inGame;

    void OnEnable()
    {
        Singleton<PauseGameManager>.Instance.TogglePause(true, gameObject);
        WatchVideoButton.onClick.AddListener(WatchVideoButtonClicked);
        CloseButton.onClick.AddListener(CloseButtonClicked);
    }

    void OnDisable()
    {
        WatchVideoButton.onClick.RemoveListener(WatchVideoButtonClicked);
        CloseButton.onClick.RemoveListener(CloseButtonClicked);

        Singleton<PauseGameManager>.Instance.TogglePause(false, gameObject);
    }

    public void SetUp(Config.CurrencyTypes type, bool inGame)
    {
        _type = type;
        _inGame = inGame;
        // HandleText runs on every call, so calling SetUp again switches the visible text.
        HandleText();
    }

    void WatchVideoButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // Deactivating first runs OnDisable, which unbinds the buttons and lifts this object's
        // pause before the ad starts; the ad callback still runs against this inactive component.
        gameObject.SetActive(false);
        Singleton<AdsManager>.Instance.ShowRewardedAd((showResult) =>
        {
            switch (showResult)
            {
                case ShowResult.Finished:
                    Singleton<AnalyticsController>.Instance.CompletedVideoAds();
                    // A reward is granted only here; a skipped ad is logged to analytics, and a
                    // failed ad only logs an error.
                    HandleAddReward();
                    Debug.Log("The ad was successfully shown.");
                    break;
                case ShowResult.Skipped:
                    Singleton<AnalyticsController>.Instance.SkippedVideoAds();
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        });
    }

    void CloseButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        // Unlike the watch path, closing waits for the animation, and OnDisable lifts the pause
        // only once the object is deactivated.
        PopupAnimationController.Close(transform, () => { });
    }

    void HandleAddReward()
    {
        int amount = 0;
        switch (_type)
        {
            case Config.CurrencyTypes.Coins:
                amount = Config.CoinsToAddForVideoAds;
                SingletonNotPersistent<CoinsManager>.Instance.AddCoins(amount);
                // The congratulation popup is opened before it is given the currency and amount it
                // shows.
                PopupAnimationController.Open(CongratPopup.transform);
                CongratPopup.GetComponent<UICongratPopupBehaviour>().SetUp(Config.CurrencyTypes.Coins, amount);
                // Mid-game the HUD counter gets the new total read from CoinsManager; otherwise
                // the dead panel refills its own coin amount.
                if (_inGame)
                    SingletonNotPersistent<UIGameManager>.Instance.ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins);
                else
                    SingletonNotPersistent<UIDeadPanelBehaviour>.Instance.FillCoinsAmount();
                break;
            case Config.CurrencyTypes.Manga:
                amount = Config.MangasToAddForVideoAds;
                SingletonNotPersistent<MangaItemManager>.Instance.AddMangas(amount);
                PopupAnimationController.Open(CongratPopup.transform);
                CongratPopup.GetComponent<UICongratPopupBehaviour>().SetUp(Config.CurrencyTypes.Manga, amount);
                if (_inGame)
                    SingletonNotPersistent<UIGameManager>.Instance.ChangeMangasValue(SingletonNotPersistent<MangaItemManager>.Instance.Mangas);
                else
                    SingletonNotPersistent<UIDeadPanelBehaviour>.Instance.FillMangaAmount();
                // Currency types other than these two grant nothing and open no popup.
                break;
        }
    }

    /// <summary>
    /// Only one of the two texts is shown; any other currency type leaves both as they were.
    /// </summary>
    void HandleText()
    {
        switch (_type)
        {
            case Config.CurrencyTypes.Coins:
                MangasText.gameObject.SetActive(false);
                CoinsText.gameObject.SetActive(true);
                break;
            case Config.CurrencyTypes.Manga:
                MangasText.gameObject.SetActive(true);
                CoinsText.gameObject.SetActive(false);
                break;
        }
    }
}
