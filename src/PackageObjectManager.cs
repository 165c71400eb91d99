/*
 * Deals IDs 0 to 9 at random from a pool without repeats, refilling the pool once it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackageObjectManager : JUnityTools.SingletonInProject<PackageObjectManager>
{
    private List<PackageID> IDs = new List<PackageID>();

    protected override void Init()
    {
        for(int i = 0; i < 10; i++)
        {
            IDs.Add((PackageID)i);
        }
    }

    public PackageID GetID()
    {
        int Index = Random.Range(0, IDs.Count);
        PackageID ID = IDs[Index];
        IDs.RemoveAt(Index);

        // On refill, the ID just dealt is left out so that it cannot come twice in a row.
        if(IDs.Count == 0)
        {
            IDs = new List<PackageID>();
            for (int i = 0; i < 10; i++)
            {
                PackageID NewID = (PackageID)i;
                if(NewID != ID)
                {
                    IDs.Add(NewID);
                }
            }
        }

        return ID;
    }
}
