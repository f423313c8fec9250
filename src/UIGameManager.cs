/*
 * Runs the in-game HUD and its popups. It updates the score, coin and manga labels, opens the
 * pause, shop, watch and save-me popups, and shows the death panel. When OpenSaveMePopup is
 * called, the player is offered a continue paid either with coins, at a price that doubles each
 * time, or by watching an ad. Closing that popup, or a skipped or failed ad, leads to the death
 * panel. A paid continue or a finished ad closes the save-me popup first, and only then calls
 * GameManager.ContinueGame and restarts the level music.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using DG.Tweening;

public class UIGameManager : SingletonNotPersistent<UIGameManager>
{
    /// <summary>
    /// _coinsToContinue is the current continue price. _lastCoinsToContinue starts at 1, so the
    /// first price shown is 2.
    /// </summary>
    int _coinsToContinue;
    int _lastCoinsToContinue = 1;

    public GameObject DeadPanel;
    public GameObject AttackTextPopup;
    public GameObject PausePopup;
    public GameObject SaveMePopup;
    public GameObject WatchPlusPopup;
    public GameObject CoinShopPopup;
    public GameObject CongratPopup;

    public float TimeToTickAddScore = 5f;

    public Text ScoreText;
    public Text CoinsText;
    public Text MangasText;
    public Text CoinsToContinueText;

    public Button MangaPlusButton;
    public Button CoinsPlusButton;
    public Button PauseButton;
    public Button WatchVideoAndContinueButton;
    public Button BuyAndContinueButton;
    public Button CloseSaveMePopupButton;

    void OnEnable()
    {
        PauseButton.onClick.AddListener(PauseButtonClicked);
        MangaPlusButton.onClick.AddListener(MangaPlusButtonClicked);
        CoinsPlusButton.onClick.AddListener(CoinsPlusButtonClicked);
        WatchVideoAndContinueButton.onClick.AddListener(WatchVideoAndContinueButtonClicked);
        BuyAndContinueButton.onClick.AddListener(BuyAndContinueButtonClicked);
        CloseSaveMePopupButton.onClick.AddListener(CloseSaveMePopupButtonClicked);

        Singleton<AnalyticsController>.Instance.LogScreen("Game Screen");
    }

    void OnDisable()
    {
        PauseButton.onClick.RemoveListener(PauseButtonClicked);
        MangaPlusButton.onClick.RemoveListener(MangaPlusButtonClicked);
        CoinsPlusButton.onClick.RemoveListener(CoinsPlusButtonClicked);
        WatchVideoAndContinueButton.onClick.RemoveListener(WatchVideoAndContinueButtonClicked);
        BuyAndContinueButton.onClick.RemoveListener(BuyAndContinueButtonClicked);
        CloseSaveMePopupButton.onClick.RemoveListener(CloseSaveMePopupButtonClicked);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Backgrounding the app opens the pause popup only if it is not already active, the player
        // is alive and no scene is loading. It uses SetActive directly instead of PauseGame, so
        // PauseAllToggle is not called on this path.
        if (pauseStatus && !PausePopup.activeInHierarchy && !SingletonNotPersistent<PlayerStatusBehaviour>.Instance.IsDead && !Singleton<UILoadingBehaviour>.Instance.Loading)
        {
            PausePopup.SetActive(true);
        }
    }

    void MangaPlusButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        PopupAnimationController.Open(WatchPlusPopup.transform);
        // The true argument tells the watch popup it was opened during play.
        WatchPlusPopup.GetComponent<UIWatchPlusPopupBehaviour>().SetUp(Config.CurrencyTypes.Manga, true);
        Singleton<AnalyticsController>.Instance.MangasPlusButtonClicked();
    }

    void CoinsPlusButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PopupAnimationController.Open(CoinShopPopup.transform);
        // SetUp(true) makes the shop refresh this HUD after a purchase and release the pause when
        // it closes.
        SingletonNotPersistent<UICoinShopBehaviour>.Instance.SetUp(true);
        Singleton<AnalyticsController>.Instance.CoinsPlusClicked();
    }

    void PauseButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PauseGame();
    }

    void BuyAndContinueButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // If SpendCoins returns false, nothing further happens and the save-me popup stays open.
        if (SingletonNotPersistent<CoinsManager>.Instance.SpendCoins(_coinsToContinue))
        {
            HandleContinueGame();
            // The coin label is refreshed with the punch animation after the price is spent.
            ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins, true);
            Singleton<AnalyticsController>.Instance.ContinueGameButtonClicked();
        }
    }

    public void PauseGame()
    {
        PopupAnimationController.Open(PausePopup.transform);
        Singleton<SoundManagerController>.Instance.PauseAllToggle(true);
    }

    void HandleContinueGame()
    {
        // ContinueGame and the music change run in the close callback, so they wait for the
        // popup's closing animation to finish.
        PopupAnimationController.Close(SaveMePopup.transform, () =>
        {
            SingletonNotPersistent<GameManager>.Instance.ContinueGame();
            Singleton<SoundManagerController>.Instance.PlayBackgroundMusic(SingletonNotPersistent<GameManager>.Instance.CurrentStyle);
        });
    }

    void WatchVideoAndContinueButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        Singleton<AnalyticsController>.Instance.WatchVideoAdsButtonClicked();
        // The ad is requested only after the save-me popup has finished closing.
        PopupAnimationController.Close(SaveMePopup.transform, () =>
        {

            HandleWatchVideo();
        });
    }

    public void ChangeScoreValue(int prevValue, int newValue)
    {
        StartCoroutine(SingletonNotPersistent<OtherUtils>.Instance.TickAmount(prevValue, newValue, TimeToTickAddScore, ScoreText));
    }

    public void ChangeCoinValue(int newValue, bool withScaleChange = false)
    {
        CoinsText.text = newValue.ToString();
        if (withScaleChange)
        {
            // Punches only the y scale, by 0.2, over half a second.
            CoinsText.gameObject.transform.DOPunchScale(new Vector3(0, .2f, 0), .5f, 0, 0.5f);
        }
    }

    public void ChangeMangasValue(int newValue, bool withScaleChange = false)
    {
        MangasText.text = newValue.ToString();
        if (withScaleChange)
        {
            MangasText.gameObject.transform.DOPunchScale(new Vector3(0, .2f, 0), .5f, 0, 0.5f);
            // A manga change with scale animation also punches the score label.
            ScoreText.gameObject.transform.DOPunchScale(new Vector3(0, .2f, 0), .5f, 0, 0.5f);
        }
    }

    public void OpenDeadPanel()
    {
        // Alpha is set to 0 before activation so the panel fades in over one second instead of
        // appearing at full opacity.
        DeadPanel.GetComponent<CanvasGroup>().alpha = 0;
        DeadPanel.SetActive(true);
        DeadPanel.GetComponent<CanvasGroup>().DOFade(1, 1);
    }

    public void OpenSaveMePopup()
    {
        UpdateCoinsToContinue();
        PopupAnimationController.Open(SaveMePopup.transform);
    }

    public void CloseDeadPanel()
    {
        DeadPanel.SetActive(false);
    }

    public void CloseSaveMePopupButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PopupAnimationController.Close(SaveMePopup.transform, () =>
        {
            OpenDeadPanel();
        });
        // The coin label is refreshed at once, while the death panel opens only after the close
        // animation ends.
        SingletonNotPersistent<UIGameManager>.Instance.ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins);
    }

    public void ShowAttackTextPopup(string text)
    {
        AttackTextPopup.GetComponent<UIAttackTextBehaviour>().Show(text);
    }

    void UpdateCoinsToContinue()
    {
        // Each call doubles the price and keeps it: the first save-me popup costs 2, then 4, 8,
        // 16, for as long as this component exists.
        _coinsToContinue = _lastCoinsToContinue * 2;
        CoinsToContinueText.text = _coinsToContinue.ToString();
        _lastCoinsToContinue = _coinsToContinue;
    }

    void HandleWatchVideo()
    {
        Singleton<AdsManager>.Instance.ShowAd((showResult) =>
        {
            switch (showResult)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    Singleton<AnalyticsController>.Instance.CompletedVideoAds();
                    // After a finished ad, the game continues and PauseGame opens the pause popup,
                    // so the player resumes from a paused state.
                    HandleContinueGame();
                    PauseGame();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    Singleton<AnalyticsController>.Instance.SkippedVideoAds();
                    // Skipped and Failed take the same route to the death panel; only a skipped ad
                    // is reported to analytics.
                    PopupAnimationController.Close(SaveMePopup.transform, () =>
                    {
                        OpenDeadPanel();
                    });
                    SingletonNotPersistent<UIGameManager>.Instance.ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins);
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    PopupAnimationController.Close(SaveMePopup.transform, () =>
                    {
                        OpenDeadPanel();
                    });
                    SingletonNotPersistent<UIGameManager>.Instance.ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins);
                    break;
            }
        });
    }
}
