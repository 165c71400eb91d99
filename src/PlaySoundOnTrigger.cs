/*
 * Plays the sound ID whenever a collider tagged "Package" enters this trigger.
 */
using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour
{
    public JUnityTools.SoundID ID;

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if(Other.tag == "Package")
        {
            JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(ID);
        }
    }
}
