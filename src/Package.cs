using UnityEngine;

public class Package : MonoBehaviour
{
    public PackageObjectData Data;
    public Collider2D ColliderComponent;

    public PackageID ID;
    public SpriteRenderer Graphic;
    public SpriteRenderer Content;

    private System.Action OnCompleteTransit;
    private bool CanTake = true;

    private void Awake()
    {
        System.Array values = System.Enum.GetValues(typeof(PackageID));
        // Picks from the first ten enum values; PackageID is assumed to list at least ten, with
        // its order matching Data.
        ID = (PackageID)values.GetValue(Random.Range(0, 10));
        Content.sprite = Data.PackageObjects[(int)ID].Negative;
    }

    public void Init(LTBezierPath Path, float TimeMove, System.Action OnFinishTransit)
    {
        OnCompleteTransit = OnFinishTransit;

        // Parked far off-screen until the tween places it, so it is not seen at the origin on the
        // first frame.
        transform.position = new Vector3(-10000, -10000, -10000);

        // Collider stays off during transit so the package cannot be grabbed or caught by a slot
        // mid-flight.
        ColliderComponent.enabled = false;

        LeanTween.move(gameObject, Path, TimeMove).setOrientToPath2d(true).setOnComplete(OnMoveComplete);
    }

    private void OnMoveComplete()
    {
        ColliderComponent.enabled = true;
    }

    private void OnTransformParentChanged()
    {
        // Lets the spawner decrement its in-transit count once a slot or a player has taken the package
        // from the path's end, so that one still lying there counts against the cap too.
        OnCompleteTransit?.Invoke();
        OnCompleteTransit = null;
    }

    public void SetIsTakeable(bool Value)
    {
        CanTake = Value;
    }

    public bool IsTakeable()
    {
        return CanTake;
    }

    public void Reveal()
    {
        Content.sprite = Data.PackageObjects[(int)ID].Normal;
        Content.maskInteraction = SpriteMaskInteraction.None;
        // Swaps draw order so the contents render above the box once revealed.
        Graphic.sortingOrder = 1;
        Content.sortingOrder = 2;
    }
}
