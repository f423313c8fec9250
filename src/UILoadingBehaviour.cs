/*
 * Covers scene changes with a fading overlay. LoadLevel sets Loading, shows the panel and fades it
 * in over half a second. It then loads the scene asynchronously and fades out over one second,
 * clearing Loading and hiding the panel when the fade ends. The fades use unscaled time, so they
 * still run while the game is paused. Other code reads Loading; the game HUD, for example, checks
 * it before opening the pause popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;

public class UILoadingBehaviour : Singleton<UILoadingBehaviour>
{

    public bool Loading;

    CanvasGroup _loadingCanvasGroup;

    [SerializeField]
    GameObject _loadingPanel;

    public override void Awake()
    {
        base.Awake();

        _loadingPanel.SetActive(false);
        _loadingCanvasGroup = GetComponent<CanvasGroup>();
    }

    void OnEnable()
    {
        // The overlay starts transparent each time this component is enabled.
        _loadingCanvasGroup.alpha = 0;
    }

    public void LoadLevel(string levelName)
    {
        Loading = true;
        _loadingPanel.SetActive(true);

        DOTween.To(() => _loadingCanvasGroup.alpha, x => _loadingCanvasGroup.alpha = x, 1, .5f).SetUpdate(true).OnComplete(() =>
        {
            // The scene load starts only once the fade-in has fully covered the screen.
            StartCoroutine(LoadLevelCoroutine(levelName));
        });
    }

    IEnumerator LoadLevelCoroutine(string levelName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);

        yield return async;

        DOTween.To(() => _loadingCanvasGroup.alpha, x => _loadingCanvasGroup.alpha = x, 0, 1).SetUpdate(true).OnComplete(() =>
        {
            Loading = false;
            _loadingPanel.SetActive(false);
        });
    }
}
