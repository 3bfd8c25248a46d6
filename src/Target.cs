/*
 * Plain serializable data holding a pet type and count, three star thresholds, speed and
 * description.
 */
using System;
using UnityEngine;
/// <summary>
/// Lets Unity serialize these public fields, so they can be edited in the Inspector.
/// </summary>
[Serializable]
public class Target
{
    public PetTypes pettype;
    public int countpets = 5;
    public int stars1=1000;
    public int stars2=10000;
    public int stars3=20000;
    public int speed = 1;
    public string description = "Time to save animals!";
}
