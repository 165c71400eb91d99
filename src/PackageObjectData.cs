/*
 * Ten PackageObject entries, indexed by PackageID in Package and Goal.
 */
using UnityEngine;

[CreateAssetMenu]
public class PackageObjectData : ScriptableObject
{
    public PackageObject[] PackageObjects = new PackageObject[10];
}
