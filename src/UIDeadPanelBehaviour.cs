/*
 * Fills the death screen each time it is enabled. The score and best score count up from zero, the
 * coin and manga totals are written directly, end-game music starts and the rate-us popup may
 * open. Buttons are wired on enable and unwired on disable. The plus buttons open the coin shop or
 * the manga watch popup in out-of-game mode. Restart and Menu load scenes through the loading
 * screen. FillCoinsAmount and FillMangaAmount are public so the coin shop can refresh this panel
 * after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDeadPanelBehaviour : SingletonNotPersistent<UIDeadPanelBehaviour>
{
    const float TimeToFillScore = 2f;
    const float TimeToFillBestScore = 1f;

    public Text BestScoreText;
    public Text ScoreText;
    public Text MangaAmountText;
    public Text CoinsAmountText;
    public Button RestartButton;
    public Button MenuButton;
    public Button LeaderboardsButton;
    public Button CoinsPlusButton;
    public Button MangaPlusButton;
    public GameObject WatchPlusPopup;
    public GameObject RateUsPopup;
    public GameObject CoinShopPopup;

    void OnEnable()
    {
        FillScoresAmount();
        FillCoinsAmount();
        FillMangaAmount();
        
        RestartButton.onClick.AddListener(RestartButtonClicked);
        MenuButton.onClick.AddListener(MenuButtonClicked);
        LeaderboardsButton.onClick.AddListener(LeaderboardsButtonClicked);
        CoinsPlusButton.onClick.AddListener(CoinsPlusButtonClicked);
        MangaPlusButton.onClick.AddListener(MangaPlusButtonClicked);

        Singleton<SoundManagerController>.Instance.PlayBackgroundMusic(SoundManagerController.MenuType.EndGame);
        Singleton<AnalyticsController>.Instance.LogScreen("Death Screen");
        // Once the saved don't-show flag is set, the games-played check is skipped entirely.
        if (!Singleton<SaveManager>.Instance.LoadDontShowRateUs())
        {
            HandleOpenRateUsPopup();
        }
    }

    void OnDisable()
    {
        RestartButton.onClick.RemoveListener(RestartButtonClicked);
        MenuButton.onClick.RemoveListener(MenuButtonClicked);
        LeaderboardsButton.onClick.RemoveListener(LeaderboardsButtonClicked);
        CoinsPlusButton.onClick.RemoveListener(CoinsPlusButtonClicked);
        MangaPlusButton.onClick.RemoveListener(MangaPlusButtonClicked);
    }

    void RestartButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // "Game" and "Menu" are scene names, which the loading screen passes to
        // SceneManager.LoadSceneAsync.
        Singleton<UILoadingBehaviour>.Instance.LoadLevel("Game");
        Singleton<AnalyticsController>.Instance.PlayButtonClicked();
    }

    void MenuButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        Singleton<UILoadingBehaviour>.Instance.LoadLevel("Menu");

    }

    void LeaderboardsButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        Singleton<SocialManager>.Instance.ShowBestScoreLeaderboard();
        Singleton<AnalyticsController>.Instance.LeaderboardButtonClicked();
    }

    void CoinsPlusButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PopupAnimationController.Open(CoinShopPopup.transform);
        // SetUp(false) marks the shop as opened outside play, so a purchase refreshes this panel's
        // coin text rather than the game HUD.
        SingletonNotPersistent<UICoinShopBehaviour>.Instance.SetUp(false);
        Singleton<AnalyticsController>.Instance.CoinsPlusClicked();
    }

    void MangaPlusButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PopupAnimationController.Open(WatchPlusPopup.transform);
        // The false argument tells the watch popup it was opened from the death screen rather than
        // during play.
        WatchPlusPopup.GetComponent<UIWatchPlusPopupBehaviour>().SetUp(Config.CurrencyTypes.Manga, false);
        Singleton<AnalyticsController>.Instance.MangasPlusButtonClicked();
    }

    void FillScoresAmount()
    {
        // The score counts up over 2 seconds and the best score over 1 second. Both coroutines run
        // on this component, so deactivating the panel's GameObject stops them.
        StartCoroutine(SingletonNotPersistent<OtherUtils>.Instance.TickAmount(0, SingletonNotPersistent<ScoreGameManager>.Instance.Score, TimeToFillScore, ScoreText));
        StartCoroutine(SingletonNotPersistent<OtherUtils>.Instance.TickAmount(0, Singleton<SaveManager>.Instance.LoadBestScore(), TimeToFillBestScore, BestScoreText));
    }

    public void FillMangaAmount()
    {
        MangaAmountText.text = SingletonNotPersistent<MangaItemManager>.Instance.Mangas.ToString();
    }

    public void FillCoinsAmount()
    {
        CoinsAmountText.text = SingletonNotPersistent<CoinsManager>.Instance.Coins.ToString();
    }

    void HandleOpenRateUsPopup()
    {
        // The popup opens when the saved games-played count equals any entry of
        // Config.ShowRateUsPopup. For example, with entries 3 and 10 it appears on the deaths
        // where the count is 3 or 10. If a value appears twice in the array, Open is called once
        // per match.
        for (int i = 0; i < Config.ShowRateUsPopup.Length; i++)
        {
            if (Singleton<SaveManager>.Instance.LoadGamesPlayedAmount() == Config.ShowRateUsPopup[i])
            {
                PopupAnimationController.Open(RateUsPopup.transform);
            }
        }
    }
}
