/*
 * Counts a round down from TimeInMinutes once per second, then hides the HUD, freezes the game and
 * shows the timeout screen with Player.Score. Init starts the PrintTime coroutine. Once the game
 * is frozen, two LeanTween scale tweens that ignore time scale call each other to pulse the
 * restart prompt. Each tween update polls the take buttons to load the Menu scene.
 */
using JUnityTools;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Timer : SingletonInScene<Timer>
{
    public Text TimerText;
    public GameObject HUD;
    public GameObject TimeoutScreen;
    public Text ScoreText;
    public Text DeltaScoreText;
    public FadeInFadeOut DeltaScore;
    private IEnumerator Coroutine;
    private int CurrentTimeInSeconds;
    private int TweenID;
    public Text RestartText;
    private bool IsLoading;
    public float TimeInMinutes = 4.0f;

    protected override void Init()
    {
        DeltaScore.Close(true);
        TimeoutScreen.SetActive(false);
        CurrentTimeInSeconds = Mathf.RoundToInt(TimeInMinutes * 60.0f);
        // With the default 4 minutes, 240 seconds shows "4 : 00", and 75 seconds shows "1 : 15".
        TimerText.text = Mathf.FloorToInt(CurrentTimeInSeconds / 60.0f).ToString() + " : " + Utils.PositiveModulo(CurrentTimeInSeconds, 60).ToString("00");
        Coroutine = PrintTime();
        StartCoroutine(Coroutine);
    }

    private IEnumerator PrintTime()
    {
        while ( CurrentTimeInSeconds > 0)
        {
            yield return new WaitForSeconds(1.0f);
            --CurrentTimeInSeconds;
            if (CurrentTimeInSeconds <= 30)
            {
                TimerText.color = Color.red;
            }
            TimerText.text = Mathf.FloorToInt(CurrentTimeInSeconds / 60.0f).ToString() + " : " + Utils.PositiveModulo(CurrentTimeInSeconds, 60).ToString("00");
        }
        ScoreText.text = "Score : " + Player.Score;
        HUD.SetActive(false);
        TimeoutScreen.SetActive(true);
        // With time scale at zero, the restart tweens below must ignore time scale to keep
        // running.
        Time.timeScale = 0f;
        StartScale();
    }

    /// <summary>
    /// Positive values show with a plus sign in green, while zero and negatives show in red.
    /// </summary>
    public void ShowDeltaScore(int Value)
    {
        if (Value > 0)
        {
            DeltaScoreText.text = "+" + Value;
            DeltaScoreText.color = Color.green;
        }
        else
        {
            DeltaScoreText.text = Value.ToString();
            DeltaScoreText.color = Color.red;
        }
        DeltaScore.FadeInOut();
    }

    private void StartScale()
    {
        LeanTween.cancel(TweenID);
        // Grows the prompt to 0.66 after a two-second delay, then OnComplete shrinks it to 0.60
        // and restarts this cycle.
        TweenID = LeanTween.scale(RestartText.gameObject, new Vector3(0.66f, 0.66f, 0.66f), 1f).setDelay(2f).setIgnoreTimeScale(true).setOnUpdate(OnUpdate).setOnComplete(OnComplete).id;
    }

    private void OnComplete()
    {
        LeanTween.cancel(TweenID);
        TweenID = LeanTween.scale(RestartText.gameObject, new Vector3(0.60f, 0.60f, 0.60f), 1f).setIgnoreTimeScale(true).setOnUpdate(OnUpdate).setOnComplete(StartScale).id;
    }

    private void OnUpdate(float DeltaTime)
    {
        // IsLoading keeps a held button from loading the scene again on later updates.
        if (!IsLoading && (Input.GetButton("Take1") || Input.GetButton("Take2")))
        {
            RestartText.text = "Loading...";
            IsLoading = true;
            SceneManager.LoadScene("Menu");
            LeanTween.cancel(TweenID);
            AudioManager.Instance.PlaySFX(JUnityTools.SoundID.SILENCE);
        }
    }
}
