using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial overlay that pauses the game while visible and runs queued callbacks when tapped.
/// </summary>
public class UITutorialBehaviour : SingletonNotPersistent<UITutorialBehaviour>
{
    /// <summary>
    /// Starts as an empty delegate so Invoke never hits null.
    /// </summary>
    Action _onCloseTutorial = () => { };

    public CanvasScaler CanvasScaler;

    public GameObject InformationAttack;
    public GameObject InformationTouch;
    public GameObject InformationButtons;
    public RectTransform PlayerControlBackground;
    public RectTransform PlayerAttackBackground;

    public Button TapButton;

    void OnEnable()
    {
        // The control zone is the left quarter of the screen width and the attack zone the rest, as
        // InputController splits them. Sizes are scaled into canvas reference units; with a 1080
        // reference and 2160 px screen, 540 px becomes 270 units.
        var widthPlayerControl = Screen.width / 4f;
        var widthPlayerAttack = Screen.width - widthPlayerControl;

        PlayerControlBackground.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, widthPlayerControl * (CanvasScaler.referenceResolution.x / Screen.width));
        PlayerAttackBackground.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, widthPlayerAttack * (CanvasScaler.referenceResolution.x / Screen.width));
        PlayerControlBackground.gameObject.SetActive(true);
        PlayerAttackBackground.gameObject.SetActive(true);
        InformationAttack.SetActive(true);
        InformationButtons.SetActive(true);

        TapButton.onClick.AddListener(TapButtonClicked);

        Singleton<PauseGameManager>.Instance.TogglePause(true, gameObject);
    }

    void OnDisable()
    {
        TapButton.onClick.RemoveListener(TapButtonClicked);

        PlayerControlBackground.gameObject.SetActive(false);
        PlayerAttackBackground.gameObject.SetActive(false);
        InformationAttack.SetActive(false);
        InformationButtons.SetActive(false);

        Singleton<PauseGameManager>.Instance.TogglePause(false, gameObject);
    }

    public void Activate(Action onCloseTutorial)
    {
        gameObject.SetActive(true);
        // Callbacks queue until the next tap, which runs and clears them.
        _onCloseTutorial += onCloseTutorial;
    }

    void TapButtonClicked()
    {
        _onCloseTutorial.Invoke();
        _onCloseTutorial = () => { };
        gameObject.SetActive(false);
    }
}
