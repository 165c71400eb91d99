/*
 * Enumerates package kinds numbered from zero, with NONE last, and pairs a name with normal and
 * negative sprites.
 */
using JUnityTools;
using System;
using UnityEngine;

public enum PackageID
{ 
    AROSOIR = 0,
    BEBE,
    BIERE,
    CARAPACE,
    KEBAB,
    LAPIN,
    LUNETTES,
    OURSON,
    SLIP,
    COCHON,

    NONE
}

[Serializable]
public struct PackageObject
{
    [HideInInspector] public string Name;
    public Sprite Normal;
    public Sprite Negative;
}
