/*
 * Every SpawnDelay seconds it sends a package along one Bezier path built from four Points. It
 * skips a spawn when in-transit packages plus filled loop slots already reach
 * MaxPackageCountOnLoop. The in-transit count rises on each spawn and falls through the
 * FinishTransit callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageSpawner : MonoBehaviour
{
    public PackageManager PackageLoop;
    public GameObject PackagePrefab;
    public Transform[] Points;
    public float TimeMove = 3;
    public float SpawnDelay = 4;
    public int MaxPackageCountOnLoop = 8;

    private int PackageInTransitCount = 0;
    private LTBezierPath Path;

    private void Awake()
    {
        List<Vector3> PointsPosition = new List<Vector3>();
        for (int i = 0; i < Points.Length; i++)
        {
            PointsPosition.Add(Points[i].position);
        }

        Path = new LTBezierPath(new Vector3[] { PointsPosition[0], PointsPosition[1], PointsPosition[2], PointsPosition[3] });

        Invoke("SpawnPackage", SpawnDelay);
    }

    public void SpawnPackage()
    {
        if(MaxPackageCountOnLoop > PackageInTransitCount + PackageLoop.GetSlotTakenCount())
        {
            GameObject PackageInstance = Instantiate(PackagePrefab);
            PackageInstance.GetComponent<Package>().Init(Path, TimeMove, FinishTransit);
            PackageInTransitCount++;
        }

        // It reschedules even when capped, so spawning resumes once a slot frees.
        Invoke("SpawnPackage", SpawnDelay);
    }

    private void FinishTransit()
    {
        PackageInTransitCount--;
    }
}
