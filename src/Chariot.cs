/*
 * Moves a cart along the x axis when pushed. AddForce turns physics on and applies an impulse.
 * Each LateUpdate pins y to its starting height and divides the speed by BrakeFactor until it
 * drops within EPSILON. When the cart has nearly stopped, it eases back toward a ReplacePosition
 * limit it has passed, and physics is turned off again.
 */
using UnityEngine;

public class Chariot : MonoBehaviour
{
    public Vector3[] ReplacePosition;
    public ChariotSlot[] ChariotSlots;
    /// <summary>
    /// Speed is divided by this every frame, so 1 means no braking and 1.1 cuts speed by about 9%
    /// per frame.
    /// </summary>
    public float BrakeFactor = 1;
    public float ReplaceSpeed = 2;

    private Rigidbody2D RigidbodyComponent;
    private const float EPSILON = 0.1f;
    private bool IsPushRight = true;

    private float InitPositionY;

    private void Awake()
    {
        RigidbodyComponent = GetComponent<Rigidbody2D>();
        InitPositionY = transform.position.y;
    }

    public void AddForce(Vector2 Force, bool PushRight)
    {
        IsPushRight = PushRight;
        RigidbodyComponent.isKinematic = false;
        RigidbodyComponent.AddForce(Force, ForceMode2D.Impulse);
        JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(JUnityTools.SoundID.MOVING_GOAL);
    }

    private void LateUpdate()
    {
        transform.position = new Vector3(transform.position.x, InitPositionY, transform.position.z);

        RigidbodyComponent.velocity = new Vector3(RigidbodyComponent.velocity.x, 0, 0);

        if(RigidbodyComponent.velocity.x > EPSILON || RigidbodyComponent.velocity.x < -EPSILON)
        {
            RigidbodyComponent.velocity /= BrakeFactor;
        }
        else
        {
            // Index 1 is the right limit and index 0 the left. The right limit only pulls back a
            // cart last pushed right, while the left limit is checked in every other case.
            if (IsPushRight && transform.position.x > ReplacePosition[1].x)
            {
                // Frame-rate-independent easing: each second covers 1 - 0.5^ReplaceSpeed of the
                // remaining gap, so with ReplaceSpeed 2 it covers three quarters.
                float timeFactor = 1 - Mathf.Pow(0.5f, Time.deltaTime * ReplaceSpeed);
                transform.position = Vector3.Lerp(transform.position, ReplacePosition[1], timeFactor);
            }
            else if(transform.position.x < ReplacePosition[0].x)
            {
                float timeFactor = 1 - Mathf.Pow(0.5f, Time.deltaTime * ReplaceSpeed);
                transform.position = Vector3.Lerp(transform.position, ReplacePosition[0], timeFactor);
            }

            RigidbodyComponent.isKinematic = true;
        }
    }

    public bool IsAlreadyInChariot(Collider2D Package)
    {
        for(int i = 0; i < ChariotSlots.Length; i++)
        {
            if(ChariotSlots[i].GetCurrentPackage () == Package)
            {
                return true;
            }
        }

        return false;
    }
}
