/*
 * Title screen. On wake it resets the time scale and score, starts the music, and pulses the title
 * to 1.1 scale and back, one second each way. Holding either take button makes Update load the
 * "Main" scene once and stop the pulse.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Text TitleText;

    private bool IsKeyPressed;
    private bool IsLoading = false;
    private int TweenID;

    private void Awake()
    {
        // Reset time scale and score in case a previous game left them changed.
        Time.timeScale = 1;
        Player.Score = 0;
        StartScale();
        JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlayMusic(JUnityTools.MusicID.NEW_TITLE);
    }

    private void StartScale()
    {
        LeanTween.cancel(TweenID);
        TweenID = LeanTween.scale(TitleText.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 1).setOnComplete(OnComplete).id;
    }

    private void OnComplete()
    {
        LeanTween.cancel(TweenID);
        TweenID = LeanTween.scale(TitleText.gameObject, new Vector3(1, 1, 1), 1).setOnComplete(StartScale).id;
    }

    private void Update()
    {
        if(!IsLoading && IsKeyPressed)
        {
            TitleText.text = "Loading...";
            SceneManager.LoadScene("Main");
            IsLoading = true;

            LeanTween.cancel(TweenID);

            JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(JUnityTools.SoundID.TITLE);
        }
    }

    private void LateUpdate()
    {
        // Because this is read in LateUpdate, Update sees the previous frame's value. Holding the
        // button counts, not only the moment it is pressed.
        IsKeyPressed = Input.GetButton("Take1") || Input.GetButton("Take2");
    }
}
