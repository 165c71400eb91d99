using UnityEngine;

namespace JUnityTools
{
    /// <summary>
    /// Shows its group for a moment: fades it in, holds it, fades it out.
    /// </summary>
    public class FadeInFadeOut : MonoBehaviour
    {
        public CanvasGroup Group;
        public float FadeDuration = 0.25f;
        public float HoldDuration = 1;

        private float ShowUntil;

        /// <summary>
        /// Hides the group, at once when Immediate, else fading out.
        /// </summary>
        public void Close(bool Immediate)
        {
            ShowUntil = 0;
            if (Immediate)
            {
                Group.alpha = 0;
            }
        }

        public void FadeInOut()
        {
            ShowUntil = Time.time + FadeDuration + HoldDuration;
        }

        private void Update()
        {
            Group.alpha = Mathf.MoveTowards(Group.alpha, Time.time < ShowUntil ? 1 : 0, Time.deltaTime / FadeDuration);
        }
    }
}
