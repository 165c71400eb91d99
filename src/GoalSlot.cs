/*
 * Holds one package for a Goal. The first "Package" collider to enter is parented here and
 * centred. The slot clears when that package leaves or when SetCurrentPackage(null) is called, and
 * reports NONE when empty.
 */
using UnityEngine;

public class GoalSlot : MonoBehaviour
{
    private Collider2D CurrentPackage;

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (CurrentPackage == null && Other.tag == "Package")
        {
            Other.gameObject.transform.SetParent(transform);
            Other.gameObject.transform.localRotation = Quaternion.identity;
            Other.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            CurrentPackage = Other;
        }
    }

    private void OnTriggerExit2D(Collider2D Other)
    {
        if (CurrentPackage == Other)
        {
            CurrentPackage = null;
        }
    }

    public Collider2D GetCurrentPackage()
    {
        return CurrentPackage;
    }

    public void SetCurrentPackage(Collider2D Value)
    {
        CurrentPackage = Value;
    }

    public PackageID GetCurrentPackageID()
    {
        if(CurrentPackage != null)
        {
            // Relies on the held collider carrying a Package component.
            return CurrentPackage.GetComponent<Package>().ID;
        }
        else
        {
            return PackageID.NONE;
        }
    }
}
