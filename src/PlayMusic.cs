/*
 * Starts the game music when the scene starts.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour
{
    private void Start()
    {
        JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlayMusic(JUnityTools.MusicID.EVERYDAY_IM_SHOVELLIN);
    }
}
