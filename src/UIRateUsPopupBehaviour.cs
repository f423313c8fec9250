/*
 * Rate-us popup with five star toggles and three dismiss buttons. Awake gathers the toggles into
 * an array in star order. Each star handler lights the stars up to its own index through
 * SelectRate, then waits half a second: stars 0 to 3 open the feedback popup and hide this one,
 * while star 4 asks SocialManager to open a review. _disableAfterTouch stops the toggle changes
 * made inside SelectRate from calling the star handlers again. Don't-ask-again saves a flag before
 * closing, and the other two buttons only close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIRateUsPopupBehaviour : MonoBehaviour
{
    public Toggle Star0Toggle;
    public Toggle Star1Toggle;
    public Toggle Star2Toggle;
    public Toggle Star3Toggle;
    public Toggle Star4Toggle;

    public Button DontAskAgainButton;
    public Button RemindMeLaterButton;
    public Button CloseButton;
    public GameObject FeedbackPopup;

    /// <summary>
    /// Index 0 to 4 matches Star0 to Star4; SelectRate depends on this order to light every star up
    /// to the chosen one.
    /// </summary>
    private Toggle[] _starToggles;
    /// <summary>
    /// True only while SelectRate is setting toggles, so star handlers fired by those changes
    /// return at once.
    /// </summary>
    private bool _disableAfterTouch;

    void OnEnable()
    {
        DontAskAgainButton.onClick.AddListener(DontAskAgainButtonClicked);
        RemindMeLaterButton.onClick.AddListener(RemindMeLaterButtonClicked);
        CloseButton.onClick.AddListener(CloseButtonClicked);

        Star0Toggle.onValueChanged.AddListener(Star0ValueChanged);
        Star1Toggle.onValueChanged.AddListener(Star1ValueChanged);
        Star2Toggle.onValueChanged.AddListener(Star2ValueChanged);
        Star3Toggle.onValueChanged.AddListener(Star3ValueChanged);
        Star4Toggle.onValueChanged.AddListener(Star4ValueChanged);

        Singleton<AnalyticsController>.Instance.LogScreen("Rate Us Popup");
    }

    void OnDisable()
    {
        DontAskAgainButton.onClick.RemoveListener(DontAskAgainButtonClicked);
        RemindMeLaterButton.onClick.RemoveListener(RemindMeLaterButtonClicked);
        CloseButton.onClick.RemoveListener(CloseButtonClicked);

        Star0Toggle.onValueChanged.RemoveListener(Star0ValueChanged);
        Star1Toggle.onValueChanged.RemoveListener(Star1ValueChanged);
        Star2Toggle.onValueChanged.RemoveListener(Star2ValueChanged);
        Star3Toggle.onValueChanged.RemoveListener(Star3ValueChanged);
        Star4Toggle.onValueChanged.RemoveListener(Star4ValueChanged);
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the array is filled before any star handler can be
    /// called.
    /// </summary>
    void Awake()
    {
        _starToggles = new Toggle[5];
        _starToggles[0] = Star0Toggle;
        _starToggles[1] = Star1Toggle;
        _starToggles[2] = Star2Toggle;
        _starToggles[3] = Star3Toggle;
        _starToggles[4] = Star4Toggle;
    }
    void DontAskAgainButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        // The flag is saved before the close animation starts, so it is stored even if the popup
        // is disabled during the animation.
        Singleton<SaveManager>.Instance.SaveDontShowRateUs();

        PopupAnimationController.Close(transform);
    }

    void RemindMeLaterButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PopupAnimationController.Close(transform);
    }

    void CloseButtonClicked()
    {
        Singleton<SoundManagerController>.Instance.PlayFx(SoundManagerController.FxType.Click);

        PopupAnimationController.Close(transform);
    }

    void Star0ValueChanged(bool isOn)
    {
        // The handler ignores isOn, so turning a lit star off also counts as choosing that rating.
        if (_disableAfterTouch)
            return;

        SelectRate(0);
        // The lit stars stay visible for 0.5 s; this popup is hidden only in Open's completion
        // callback, after the feedback popup has opened.
        SingletonNotPersistent<OtherUtils>.Instance.WaitForSeconds(0.5f, () =>
        {
            PopupAnimationController.Open(FeedbackPopup.transform, () => 
            {
                gameObject.SetActive(false);
            });
        });
    }

    void Star1ValueChanged(bool isOn)
    {
        if (_disableAfterTouch)
            return;

        SelectRate(1);
        SingletonNotPersistent<OtherUtils>.Instance.WaitForSeconds(0.5f, () =>
        {
            PopupAnimationController.Open(FeedbackPopup.transform, () =>
            {
                gameObject.SetActive(false);
            });
        });
    }

    void Star2ValueChanged(bool isOn)
    {
        if (_disableAfterTouch)
            return;

        SelectRate(2);
        SingletonNotPersistent<OtherUtils>.Instance.WaitForSeconds(0.5f, () =>
        {
            PopupAnimationController.Open(FeedbackPopup.transform, () =>
            {
                gameObject.SetActive(false);
            });
        });
    }

    void Star3ValueChanged(bool isOn)
    {
        if (_disableAfterTouch)
            return;

        SelectRate(3);
        SingletonNotPersistent<OtherUtils>.Instance.WaitForSeconds(0.5f, () =>
        {
            PopupAnimationController.Open(FeedbackPopup.transform, () =>
            {
                gameObject.SetActive(false);
            });
        });
    }

    void Star4ValueChanged(bool isOn)
    {
        if (_disableAfterTouch)
            return;

        SelectRate(4);
        SingletonNotPersistent<OtherUtils>.Instance.WaitForSeconds(0.5f, () =>
        {
            // The top rating goes to the store review instead of the feedback popup, and this
            // popup stays open.
            Singleton<SocialManager>.Instance.OpenReview();
        });
    }

    /// <summary>
    /// For index 2, toggles 0, 1 and 2 are turned on and 3 and 4 off. Each isOn change fires that
    /// toggle's handler, which returns early because the flag is set. The flag is cleared
    /// afterwards so the next tap is handled.
    /// </summary>
    void SelectRate(int index)
    {
        if (!_disableAfterTouch)
            _disableAfterTouch = true;

        for (int i = 0; i < _starToggles.Length; i++)
        {
            if (i <= index)
                _starToggles[i].isOn = true;
            else
                _starToggles[i].isOn = false;
        }

        _disableAfterTouch = false;
    }
}
