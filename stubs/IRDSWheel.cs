// A stand-in for the iRDS vehicle-physics plug-in's wheel, not the plug-in itself: it reports the
// compression that the wheel's physics (the host) last set.
using UnityEngine;

public class IRDSWheel : MonoBehaviour
{
    public float compression;

    public float GetCompression() => compression;
}
