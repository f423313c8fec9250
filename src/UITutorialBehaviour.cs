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
        // The attack zone is a quarter of the screen width. Sizes are scaled into canvas reference
        // units; with a 1080 reference and 2160 px screen, 540 px becomes 270 units.
        var widthPlayerAttack = Screen.width / 4f;
        var widthPlayerControll = Screen.width - widthPlayerAttack;

        PlayerControlBackground.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, widthPlayerAttack * (CanvasScaler.referenceResolution.x / Screen.width));
        PlayerAttackBackground.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, widthPlayerControll * (CanvasScaler.referenceResolution.x / Screen.width));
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
        // Callbacks accumulate and are never cleared, so each later Activate adds to the ones
        // already queued and all run on the next tap.
        _onCloseTutorial += onCloseTutorial;
    }

    void TapButtonClicked()
    {
        _onCloseTutorial.Invoke();
        gameObject.SetActive(false);
    }
}
