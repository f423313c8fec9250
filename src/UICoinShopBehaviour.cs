/*
 * Runs the coin shop popup. While it is enabled it holds a game pause under its own GameObject,
 * wires its two buttons and listens for the store's purchase event, and it removes the button and
 * event wiring on disable. SetUp records whether the shop was opened during play or from the death
 * screen. That flag decides which coin label is refreshed after a purchase and whether closing the
 * shop releases the pause. A purchase credits coins, shows the congratulation popup and updates
 * the matching label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICoinShopBehaviour : SingletonNotPersistent<UICoinShopBehaviour>
{
    public GameObject CongratPopup;
    public GameObject WatchPlusPopup;
    public Button WatchVideoAdsButton;
    public Button CloseButton;

    bool _inGame;

    void OnEnable()
    {
        // The pause is requested with this GameObject as argument, and CloseButtonClicked passes
        // the same object when it releases it.
        Singleton<PauseGameManager>.Instance.TogglePause(true, gameObject);

        WatchVideoAdsButton.onClick.AddListener(WatchVideoAdsButtonClicked);
        CloseButton.onClick.AddListener(CloseButtonClicked);
		// The handler is attached only while the shop is enabled, so a disabled shop credits
		// nothing when a pack is bought.
		Singleton<IAPStoreManager>.Instance.OnPackPurchased += OnPackPurchased;

Singleton<AnalyticsController>.Instance.LogScreen("Coin Shop");
    }

    void OnDisable()
    {
        WatchVideoAdsButton.onClick.RemoveListener(WatchVideoAdsButtonClicked);
        CloseButton.onClick.RemoveListener(CloseButtonClicked);
			Singleton<IAPStoreManager>.Instance.OnPackPurchased -= OnPackPurchased;
    }

    public void SetUp(bool inGame)
    {
        _inGame = inGame;
    }

    void OnPackPurchased(IAPStoreManager.Packs packType)
    {
        // A pack type not listed falls to default and leaves amount at 0, so AddCoins(0) still
        // runs and the popup reports 0 coins.
        int amount = 0;
        switch (packType)
        {
            case IAPStoreManager.Packs.Pack1:
                amount = Config.Pack1CoinsAmount;
                break;
            case IAPStoreManager.Packs.Pack2:
                amount = Config.Pack2CoinsAmount;
                break;
            case IAPStoreManager.Packs.Pack3:
                amount = Config.Pack3CoinsAmount;
                break;
            default:
                break;
        }

        SingletonNotPersistent<CoinsManager>.Instance.AddCoins(amount);
        
        PopupAnimationController.Open(CongratPopup.transform);
        CongratPopup.GetComponent<UICongratPopupBehaviour>().SetUp(Config.CurrencyTypes.Coins, amount);
        // In play the HUD label gets the new total from CoinsManager; otherwise the death panel
        // rereads CoinsManager through FillCoinsAmount.
        if (_inGame)
        {
            SingletonNotPersistent<UIGameManager>.Instance.ChangeCoinValue(SingletonNotPersistent<CoinsManager>.Instance.Coins);
        }
        else
        {
            SingletonNotPersistent<UIDeadPanelBehaviour>.Instance.FillCoinsAmount();
        }
	}

    void WatchVideoAdsButtonClicked()
    {
		Debug.Log("WatchVideoAdsButtonClicked");
		
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PopupAnimationController.Open(WatchPlusPopup.transform);
        WatchPlusPopup.GetComponent<UIWatchPlusPopupBehaviour>().SetUp(Config.CurrencyTypes.Coins, _inGame);
    }

    void CloseButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        // The pause is released in the close callback only when _inGame is true; opened from the
        // death screen, the pause taken in OnEnable is not released here.
        PopupAnimationController.Close(transform, () =>
        {
            if (_inGame)
            {
                Singleton<PauseGameManager>.Instance.TogglePause(false, gameObject);
            }
        });
    }
}
