/*
 * Controls one of two players, chosen by Controller. Update moves and turns the player unless a
 * hold action is running. LateUpdate turns each press of the take button into one action: validate
 * a goal, else push a cart, else take or drop a package. Pushing and validating fill a bar while
 * the button is held. Releasing fires a push with strength from the hold time, or cancels
 * validation. A completed validation adds the goal's slot score to the static Score.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public Text ScoreText;

    /// <summary>
    /// Static, so it outlives the scene; Menu resets it to zero.
    /// </summary>
    public static int Score = 0;
    public float MoveSpeed = 4;
    public float RotationSpeed = 2;
    public Controller Controller;
    public Rigidbody2D RigidBodyComponent;
    public Collider2D TriggerCollider;

    public GameObject BarEmpty;
    public GameObject BarFull;

    private const float EPSILON = 0.1f;

    private Collider2D PackageTriggered;
    private Collider2D PackageTaken;

    public Chariot ChariotComponent;
    private Collider2D Chariot;
    private bool IsChariotLeft;
    private bool IsPushing = false;
    private bool IsValidating = false;
    /// <summary>
    /// Latch so a held button fires only one action per press.
    /// </summary>
    private bool CanPressKey = true;
    private float StartPushTime;
    private float StartValidateTime;

    public AnimationCurve PushStrenght;
    public float PushStrenghtFactor = 10;
    /// <summary>
    /// Bar x scale when full; the bar grows linearly from 0 to this over the hold time.
    /// </summary>
    public float FullScale = 22.4f;
    public float PushJaugeTime = 1;
    public float ValidateJaugeTime = 2;

    private Collider2D Goal;

    private void Awake()
    {
        BarEmpty.SetActive(false);
        BarFull.SetActive(false);
    }

    private void Update()
    {
        if (IsValidating)
        {
            // The player is held still while the bar fills. With FullScale 22.4 and
            // ValidateJaugeTime 2, the scale is 5.6 after 0.5 s.
            RigidBodyComponent.velocity = Vector3.zero;

            float passedTime = Mathf.Min(Time.time - StartValidateTime, ValidateJaugeTime);
            BarFull.transform.localScale = new Vector3(FullScale / ValidateJaugeTime * passedTime, BarFull.transform.localScale.y, BarFull.transform.localScale.z);

            // Holding to the end scores once. StopGoal then clears Goal and IsValidating, so the
            // later release does nothing.
            if (Time.time - StartValidateTime > ValidateJaugeTime)
            {
                ValidateGoal();
                StopGoal();
            }
        }
        else if (IsPushing)
        {
            RigidBodyComponent.velocity = Vector3.zero;

            float passedTime = Mathf.Min(Time.time - StartPushTime, PushJaugeTime);
            BarFull.transform.localScale = new Vector3(FullScale / PushJaugeTime * passedTime, BarFull.transform.localScale.y, BarFull.transform.localScale.z);

            // Holding past PushJaugeTime pushes automatically. Chariot is then null, so the
            // release does not push a second time.
            if(Time.time - StartPushTime > PushJaugeTime)
            {
                EndPushingChariot();
            }
        }
        else
        {
            Vector3 Dir = Controller == Controller.PLAYER_1 ? Vector3.up * Input.GetAxis("Vertical") + Vector3.right * Input.GetAxis("Horizontal") : Vector3.up * Input.GetAxis("Vertical2") + Vector3.right * Input.GetAxis("Horizontal2");
            // Normalized so diagonal input is no faster; velocity is per second, so no deltaTime.
            RigidBodyComponent.velocity = new Vector3(Dir.x, Dir.y, 0).normalized * MoveSpeed;

            // Turning only with real input keeps the player facing its last direction when idle.
            if (Dir.magnitude > EPSILON)
            {
                // Vector3.Angle is unsigned, so the sign comes from Dir.x. Input straight right
                // gives 90 degrees and a rotation of -90.
                float Angle = Vector3.Angle(Dir, Vector3.up);
                // Same half-life easing as the cart: each second covers 1 - 0.5^RotationSpeed of
                // the remaining turn.
                float timeFactor = 1 - Mathf.Pow(0.5f, Time.deltaTime * RotationSpeed);
                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0, 0, Dir.x < 0 ? Angle : -Angle), timeFactor);
            }
        }
    }

    private void LateUpdate()
    {
        if (Controller == Controller.PLAYER_1)
        {
            if (CanPressKey)
            {
                // A touching goal wins over a cart, and a cart over packages. An enabled
                // TriggerCollider means the hands are empty, so the press takes; otherwise it
                // drops.
                if (Input.GetButtonDown("Take1"))
                {
                    if (Goal != null)
                    {
                        StartGoal();
                    }
                    else if(Chariot != null)
                    {
                        StartPushingChariot();
                    }
                    else if(TriggerCollider.enabled)
                    {
                        TakePackage();
                    }
                    else
                    {
                        ReleasePackage();
                    }

                    CanPressKey = false;
                }
            }
            else
            {
                // Release only ends an action still running, but the latch always resets so the
                // next press counts. Player 2 repeats this logic with "Take2".
                if (Input.GetButtonUp("Take1"))
                {
                    if (Goal != null && IsValidating)
                    {
                        StopGoal();
                    }
                    else if(Chariot != null && IsPushing)
                    {
                        EndPushingChariot();
                    }

                    CanPressKey = true;
                }
            }
        }
        else
        {
            if (CanPressKey)
            {
                if (Input.GetButtonDown("Take2"))
                {
                    if (Goal != null)
                    {
                        StartGoal();
                    }
                    else if (Chariot != null)
                    {
                        StartPushingChariot();
                    }
                    else if (TriggerCollider.enabled)
                    {
                        TakePackage();
                    }
                    else
                    {
                        ReleasePackage();
                    }

                    CanPressKey = false;
                }
            }
            else
            {
                if (Input.GetButtonUp("Take2"))
                {
                    if (Goal != null && IsValidating)
                    {
                        StopGoal();
                    }
                    else if (Chariot != null && IsPushing)
                    {
                        EndPushingChariot();
                    }

                    CanPressKey = true;
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if(Other.tag == "Package")
        {
            // Packages marked untakeable, such as those in the incinerator, are ignored.
            if(Other.GetComponent<Package>().IsTakeable())
            { 
                PackageTriggered = Other;
            }
        }
        else if(Other.tag == "ChariotLeft")
        {
            Chariot = Other;
            IsChariotLeft = true;
        }
        else if (Other.tag == "ChariotRight")
        {
            Chariot = Other;
            IsChariotLeft = false;
        }
        else if(Other.tag == "Goal")
        {
            Goal = Other;
        }
    }

    private void OnTriggerExit2D(Collider2D Other)
    {
        if(PackageTriggered == Other)
        {
            PackageTriggered = null;
        }
        else if(Other.tag == "ChariotLeft" || Other.tag == "ChariotRight")
        {
            Chariot = null;
        }
        else if(Other.tag == "Goal")
        {
            Goal = null;
        }
    }

    private void TakePackage()
    {
        if(PackageTriggered != null)
        {
            PackageTaken = PackageTriggered;
            PackageTaken.transform.SetParent(transform);
            PackageTaken.gameObject.transform.localRotation = Quaternion.identity;
            // The package rides 0.8 units above the player with its collider off and its content
            // hidden. Reparenting also fires the package's transit callback if it is still
            // pending.
            PackageTaken.gameObject.transform.localPosition = new Vector3(0, 0.8f, 0);
            PackageTaken.enabled = false;
            PackageTaken.GetComponent<Package>().Content.gameObject.SetActive(false);
            // An off pick-up trigger marks the hands as full, which LateUpdate reads to choose a
            // drop on the next press.
            TriggerCollider.enabled = false;
            JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(JUnityTools.SoundID.TAKE);
        }
    }

    private void ReleasePackage()
    {
        if (PackageTaken != null)
        {
            // The package is left where it stands. Re-enabling its collider lets a slot it
            // overlaps take it.
            PackageTaken.gameObject.transform.SetParent(null);
            PackageTaken.enabled = true;
            PackageTaken.GetComponent<Package>().Content.gameObject.SetActive(true);
            TriggerCollider.enabled = true;
            PackageTaken = null;
            PackageTriggered = null;
            JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(JUnityTools.SoundID.RELEASE);
        }
    }

    private void StartPushingChariot()
    {
        // The bar sits 1.159 units above the player; red marks a push and green a validation.
        BarEmpty.transform.position = transform.position + new Vector3(0, 1.159f, 0);
        BarEmpty.SetActive(true);

        BarFull.transform.position = transform.position + new Vector3(0, 1.159f, 0);
        BarFull.GetComponent<SpriteRenderer>().color = Color.red;
        BarFull.SetActive(true);
        
        IsPushing = true;
        StartPushTime = Time.time;
    }

    private void EndPushingChariot()
    {
        // Hold time is capped at 1 s, mapped through the PushStrenght curve and scaled by
        // PushStrenghtFactor. Standing on the left pushes toward +x. For example, a curve value of
        // 0.5 with factor 10 gives an impulse of 5.
        float passedTime = Mathf.Min(Time.time - StartPushTime, 1);
        ChariotComponent.AddForce(new Vector2(PushStrenghtFactor * (IsChariotLeft ?  PushStrenght.Evaluate(passedTime) : -PushStrenght.Evaluate(passedTime)), 0), IsChariotLeft);

        BarEmpty.SetActive(false);
        BarFull.SetActive(false);

        IsPushing = false;
        // Another push needs the player to re-enter the cart's trigger.
        Chariot = null;
    }

    private void StartGoal()
    {
        BarEmpty.transform.position = transform.position + new Vector3(0, 1.159f, 0);
        BarEmpty.SetActive(true);

        BarFull.transform.position = transform.position + new Vector3(0, 1.159f, 0);
        BarFull.GetComponent<SpriteRenderer>().color = Color.green;
        BarFull.SetActive(true);

        IsValidating = true;
        StartValidateTime = Time.time;
    }

    private void StopGoal()
    {
        BarEmpty.SetActive(false);
        BarFull.SetActive(false);

        IsValidating = false;
        Goal = null;
    }

    private void ValidateGoal()
    {
        // Zero or negative results play the bad sound; an all-empty goal gives ScoreEmpty.
        Goal goal = Goal.GetComponent<GoalButton>().Goal;
        int ScoreToAdd = goal.GetScoreSlots();
        JUnityTools.SingletonInScene<Timer>.Instance.ShowDeltaScore(ScoreToAdd);
        Player.Score += ScoreToAdd;
        if(ScoreToAdd > 0)
        {
            JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(JUnityTools.SoundID.GOOD_GOAL);
        }
        else
        {
            JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(JUnityTools.SoundID.BAD_GOAL);
        }

        ScoreText.text = "Score : " + Player.Score.ToString();
        // Replacement starts after scoring, so the slots are read before EndReplace destroys their
        // packages.
        goal.StartReplace();
    }
}
