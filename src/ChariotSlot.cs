/*
 * Holds one package on a cart. A "Package" collider entering the trigger is parented here and
 * centred, unless another slot of the same Chariot already holds it; it is released when it
 * leaves.
 */
using UnityEngine;

public class ChariotSlot : MonoBehaviour
{
    public Chariot Chariot;

    private Collider2D CurrentPackage;

    private void LateUpdate()
    {
        // Resetting every frame keeps the held package at the slot origin, even if something else
        // moves it.
        if(CurrentPackage != null)
        {
            CurrentPackage.gameObject.transform.localRotation = Quaternion.identity;
            CurrentPackage.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (CurrentPackage == null && Other.tag == "Package" && !Chariot.IsAlreadyInChariot(Other))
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
}
