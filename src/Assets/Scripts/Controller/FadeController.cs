using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeController : MonoBehaviour
{
    public static FadeController Instance;

    [Header("Fade")]
    public CanvasGroup CanvasGroup;
    public float FadeDuration = 0.5f;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;

        CanvasGroup.alpha = 0f;
    }

    public void FadeScene(string sceneName)
    {
        LeanTween.alphaCanvas(CanvasGroup, 1f, FadeDuration).setOnComplete(() =>
        {
            SceneManager.LoadScene(sceneName);
            LeanTween.alphaCanvas(CanvasGroup, 0f, FadeDuration);
        });
    }
}
