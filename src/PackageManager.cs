/*
 * Builds the conveyor loop. It reads Points in groups of four as cubic Bezier paths, then spawns
 * SlotCount slots that follow those paths in turn with staggered starts. It also reports whether a
 * slot holds a given package and how many slots are filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageManager : MonoBehaviour
{
    public GameObject SlotPrefab;
    public Transform[] Points;
    public float TimeLoop = 10;
    public int SlotCount = 10;

    private List<Slot> Slots = new List<Slot>();

    private void Awake()
    {
        List<Vector3> PointsPosition = new List<Vector3>();
        for(int i = 0; i < Points.Length; i++)
        {
            PointsPosition.Add(Points[i].position);
        }

        List<LTBezierPath> Paths = new List<LTBezierPath>();
        // Points.Length must be a multiple of four, or i+3 runs past the end; for example, eight
        // points make two paths.
        for(int i = 0; i < PointsPosition.Count; i += 4)
        {
            Paths.Add(new LTBezierPath(new Vector3[] { PointsPosition[i], PointsPosition[i+1], PointsPosition[i+2], PointsPosition[i+3] }));
        }

        for(int i = 0; i < SlotCount; i++)
        {
            GameObject SlotInstance = Instantiate(SlotPrefab);
            Slot SlotScript = SlotInstance.GetComponent<Slot>();
            // The start delay is i*20/SlotCount seconds, so with 10 slots the slots start at 0, 2,
            // 4 … 18 seconds.
            SlotScript.Init(this, Paths, TimeLoop, i * 10f * 2 / SlotCount);
            Slots.Add(SlotScript);
        }
    }

    public bool IsAlreadyInASlot(Collider2D Package)
    {
        for(int i = 0; i < Slots.Count; i++)
        {
            if(Slots[i].GetCurrentPackage () == Package)
            {
                return true;
            }
        }

        return false;
    }

    public int GetSlotTakenCount()
    {
        int count = 0;
        for(int i = 0; i < Slots.Count; i++)
        {
            if (Slots[i].GetCurrentPackage() != null)
            {
                count++;
            }
        }

        return count;
    }
}
