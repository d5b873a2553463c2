/*
 * Pairs a distance along the line with the transform DistanceLine positions.
 */
using UnityEngine;

public class DistancePeg
{

    public float myDistance;
    public Transform trans;

    public DistancePeg(float myDistance, Transform trans)
    {
        this.trans = trans;
        this.myDistance = myDistance;
    }

}
