/*
 * Scores the packages in its slots against a target ID dealt by PackageObjectManager, and shows
 * that target's sprite in ObjectGoal. StartReplace reveals the held packages and tweens the goal
 * down to y -11. When that tween ends, EndReplace deals a new ID, destroys the held packages,
 * clears the slots and tweens the goal back to its starting height.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    public PackageObjectData Data;
    public PackageID ID;
    public SpriteRenderer ObjectGoal;
    public GoalSlot[] Slots;
    public LeanTweenType ReplaceTweenType;

    public int ScoreWin = 100;
    public int ScoreFail = -50;
    public int ScoreEmpty = -300;
    public float ReplaceDuration = 3;

    private int TweenID;
    private float InitPositionY;

    private void Awake()
    {
        InitPositionY = transform.position.y;
        InitID();
    }

    private void InitID()
    {
        ID = JUnityTools.SingletonInProject<PackageObjectManager>.Instance.GetID();
        ObjectGoal.sprite = Data.PackageObjects[(int) ID].Normal;
    }

    /// <summary>
    /// Each matching slot adds ScoreWin and each other filled slot adds ScoreFail. If every slot is
    /// empty, ScoreEmpty is returned instead. With the defaults, two matches and one wrong package
    /// give 100 + 100 - 50 = 150.
    /// </summary>
    public int GetScoreSlots()
    {
        int score = 0;
        bool IsEmpty = true;

        for(int i = 0; i < Slots.Length; i++)
        {
            if(Slots[i].GetCurrentPackageID() == ID)
            {
                score += ScoreWin;
                IsEmpty = false;
            }
            else if(Slots[i].GetCurrentPackageID() != PackageID.NONE)
            {
                score += ScoreFail;
                IsEmpty = false;
            }
        }

        return IsEmpty ? ScoreEmpty : score;
    }

    public void StartReplace()
    {
        for(int i =0; i < Slots.Length; i++)
        {
            Collider2D PackageInSlot = Slots[i].GetCurrentPackage();
            if (PackageInSlot != null)
            {
                PackageInSlot.GetComponent<Package>().Reveal();
            }
        }

        // Cancelling first stops an earlier move from fighting the new one.
        LeanTween.cancel(TweenID);
        TweenID = LeanTween.move(gameObject, new Vector3(transform.position.x, -11, transform.position.z), ReplaceDuration).setEase(ReplaceTweenType).setOnComplete(EndReplace).id;
    }

    private void EndReplace()
    {
        InitID();

        for (int i = 0; i < Slots.Length; i++)
        {
            Collider2D PackageInSlot = Slots[i].GetCurrentPackage();
            if(PackageInSlot != null)
            {
                Destroy(PackageInSlot.gameObject);
                Slots[i].SetCurrentPackage(null);
            }
        }

        LeanTween.cancel(TweenID);
        TweenID = LeanTween.move(gameObject, new Vector3(transform.position.x, InitPositionY, transform.position.z), ReplaceDuration).setEase(ReplaceTweenType).setIgnoreTimeScale(true).id;
    }
}
