/*
 * Shows the reward popup for coins or manga. SetUp picks the matching icon and writes text such as
 * "You get 50 coins!". It also starts two looping tweens and schedules the popup's own close three
 * seconds later. Every tween uses SetUpdate(true), so it runs in unscaled time; this matters
 * because the popup pauses the game while enabled and releases that pause when disabled. OnEnable
 * resets the light and kills leftover tweens, so a repeated opening does not stack animations on
 * top of old ones.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UICongratPopupBehaviour : MonoBehaviour
{
    const float TimeToShowPopup = 3f;
    const float ItemScaleAnim = 1.3f;
    const float ItemTimeAnim = .7f;
    const float LightBackgroundTimeAnim = 4f;

    public Transform LightBackgroundTr;
    public Text DescText;
    public GameObject CoinGo;
    public GameObject MangaGo;

    Config.CurrencyTypes _type;
    GameObject _itemGo;
    int _amount;

    void OnEnable()
    {
        Singleton<PauseGameManager>.Instance.TogglePause(true, gameObject);
        // The rotation is reset and old tweens killed so that each opening starts from an upright
        // light and an idle icon.
        LightBackgroundTr.rotation = Quaternion.identity;
        CoinGo.transform.DOKill();
        MangaGo.transform.DOKill();
        LightBackgroundTr.DOKill();
    }

    void OnDisable()
    {
        Singleton<PauseGameManager>.Instance.TogglePause(false, gameObject);
    }

    public void SetUp(Config.CurrencyTypes type, int amount)
    {
        _type = type;
        // HandleItemGo must run before ActivateItemAnimation because the scale loop tweens
        // _itemGo. For an unlisted currency type it returns null.
        _itemGo = HandleItemGo();
        _amount = amount;
        FillDescText();
        ActivateLightBackgroundAnimation();
        ActivateItemAnimation();

        // The popup closes itself TimeToShowPopup (3) seconds after SetUp.
        SingletonNotPersistent<OtherUtils>.Instance.WaitForSeconds(TimeToShowPopup, () =>
        {
            PopupAnimationController.Close(transform);
		}, true);
    }

    void FillDescText()
    {
        string text = HandleCurrencyType();
        DescText.text = "You get " + _amount + " " + text + "!";
    }

    void ActivateLightBackgroundAnimation()
    {
        // LocalAxisAdd adds a full turn every 4 seconds, and OnComplete starts the next turn, so
        // the light spins until DOKill stops it.
        LightBackgroundTr.DORotate(new Vector3(0, 0, 360), LightBackgroundTimeAnim, RotateMode.LocalAxisAdd).SetUpdate(true).OnComplete(ActivateLightBackgroundAnimation);
    }

    void ActivateItemAnimation()
    {
        ScaleLightToUp();
    }

    void ScaleLightToUp()
    {
        // ScaleLightToUp and ScaleLightToDown start each other on completion, pulsing the icon
        // between scale 1 and 1.3 at 0.7 seconds per direction.
        _itemGo.transform.DOScale(ItemScaleAnim, ItemTimeAnim).SetUpdate(true).OnComplete(ScaleLightToDown);
    }

    void ScaleLightToDown()
    {
        _itemGo.transform.DOScale(1, ItemTimeAnim).SetUpdate(true).OnComplete(ScaleLightToUp);
    }

    string HandleCurrencyType()
    {
        switch (_type)
        {
            case Config.CurrencyTypes.Coins:
                return "coins";

            case Config.CurrencyTypes.Manga:
                return "manga";

            default:
                break;
        }

        // For an unlisted type the word is empty, so the text reads like "You get 5 !".
        return string.Empty;
    }

    GameObject HandleItemGo()
    {
        switch (_type)
        {
            case Config.CurrencyTypes.Coins:
                MangaGo.SetActive(false);
                CoinGo.SetActive(true);
                return CoinGo;

            case Config.CurrencyTypes.Manga:
                MangaGo.SetActive(true);
                CoinGo.SetActive(false);
                return MangaGo;

            default:
                break;
        }

        return null;
    }
}
