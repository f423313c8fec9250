/*
 * Displays and sells one coin pack chosen by PackType. Awake writes the pack's coin amount and
 * price from Config into the title and buy-button labels. The buy listener is added on enable and
 * removed on disable. A click plays the click sound and passes the matching IAPStoreManager pack
 * to BuyConsumable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICoinPackBehaviour : MonoBehaviour
{
    public enum Packs
    {
        Pack1,
        Pack2,
        Pack3
    }
    public Packs PackType;

    public GameObject LightBackgroundGo;
    public GameObject PackImageGo;
    public Text TitleText;
    public Button BuyButton;

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so enabling the object again does not register the
        // handler twice.
        BuyButton.onClick.AddListener(BuyButtonClicked);
    }

    void OnDisable()
    {
        BuyButton.onClick.RemoveListener(BuyButtonClicked);
    }

    private void Awake()
    {
        FillPriceInButtons();
        FillAmountInTitle();
    }

    private void BuyButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);
        // The local Packs enum is mapped case by case rather than cast, so the two enums need not
        // share numeric values.
        switch (PackType)
        {
            case Packs.Pack1:
                Singleton<IAPStoreManager>.Instance.BuyConsumable(IAPStoreManager.Packs.Pack1);
                break;
            case Packs.Pack2:
                Singleton<IAPStoreManager>.Instance.BuyConsumable(IAPStoreManager.Packs.Pack2);
                break;
            case Packs.Pack3:
                Singleton<IAPStoreManager>.Instance.BuyConsumable(IAPStoreManager.Packs.Pack3);
                break;
        }
    }

    private void FillPriceInButtons()
    {
        // The float uses its default string form, so a price of 1.5 shows as "1.5 $".
        BuyButton.GetComponentInChildren<Text>().text = HandlePrice() + " $";
    }

    private void FillAmountInTitle()
    {
        TitleText.text = HandleCoinsAmount() + " Coins";
    }

    private int HandleCoinsAmount()
    {
        switch (PackType)
        {
            case Packs.Pack1:
                return Config.Pack1CoinsAmount;
            case Packs.Pack2:
                return Config.Pack2CoinsAmount;
            case Packs.Pack3:
                return Config.Pack3CoinsAmount;
        }
        // A PackType with no case falls through to 0, here and in HandlePrice.
        return 0;
    }

    private float HandlePrice()
    {
        switch (PackType)
        {
            case Packs.Pack1:
                return Config.Pack1Price;
            case Packs.Pack2:
                return Config.Pack2Price;
            case Packs.Pack3:
                return Config.Pack3Price;
        }
        return 0;
    }
}
