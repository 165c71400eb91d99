/*
 * One carrier on the conveyor loop. Init hides it far away and inactive. After Delay it tweens
 * along each path in turn for TimeLoop seconds, wrapping from the last path back to the first. It
 * takes one "Package" at a time, unless another loop slot already holds that package.
 */
using UnityEngine;

public class Slot : MonoBehaviour
{
    private int PathID;
    private System.Collections.Generic.List<LTBezierPath> Paths;
    private float TimeLoop;
    private Collider2D CurrentPackage;
    private PackageManager ManagerRef;

    public void Init(PackageManager Manager, System.Collections.Generic.List<LTBezierPath> NewPaths, float Time, float Delay)
    {
        ManagerRef = Manager;
        Paths = NewPaths;
        TimeLoop = Time;
        Invoke("StartAnim", Delay);
        transform.position = new Vector3(10000, 10000, 10000);
        gameObject.SetActive(false);
    }

    private void StartAnim()
    {
        gameObject.SetActive(true);
        LeanTween.move(gameObject, Paths[PathID], TimeLoop).setOrientToPath2d(true).setOnComplete(OnLoopComplete);
    }

    private void OnLoopComplete()
    {
        // With 3 paths, PathID runs 0, 1, 2, 0.
        PathID = (PathID + 1) % Paths.Count;
        LeanTween.move(gameObject, Paths[PathID], TimeLoop).setOrientToPath2d(true).setOnComplete(OnLoopComplete);
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (CurrentPackage == null && Other.tag == "Package" && !(ManagerRef.IsAlreadyInASlot(Other)))
        {
            Other.gameObject.transform.SetParent(transform);
            Other.gameObject.transform.localRotation = Quaternion.identity;
            Other.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            CurrentPackage = Other;
        }
    }

    private void OnTriggerExit2D(Collider2D Other)
    {
        if(CurrentPackage == Other)
        {
            CurrentPackage = null;
        }
    }

    public Collider2D GetCurrentPackage()
    {
        return CurrentPackage;
    }
}
