/*
 * Holds a facing direction and a set of animations, with unserialized slots for the active
 * animation and its sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class Animations
{
    public Dirs curDir = Dirs.Right;
    public ActDirs actDirs;
    public AnimHolder[] Sprites;
    [NonSerialized] public AnimHolder currentSprite;
    [NonSerialized] public Sprite[] spriteList;
}
