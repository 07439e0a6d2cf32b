/*
 * Serializable settings and per-direction sprite arrays for one named animation; frame and timer
 * counters are kept out of serialization.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimHolder
{
    [NonSerialized] public int currentFrame;
    [NonSerialized] public int isaniTimer;
    public string animName = "stopped";
    public int loopBackTo;
    public int aniSpeed = 6;
    public bool leftIsRightInverted = true;
    public Sprite[] right;
    public Sprite[] left;
    public Sprite[] up;
    public Sprite[] down;
}
