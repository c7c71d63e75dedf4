/*
 * Serializable data holder for three public floats: t, qx and qy.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class SegmentTestInfo
{
    public float t;
    public float qx;
    public float qy;
}
