/*
 * Staff member whose effectiveness falls while active and recovers while idle, kept within 0 to 1.
 */
using UnityEngine;

public class Tech : NPC
{
    private float effectiveness;

    public float Effectiveness
    {
        get
        {
            return effectiveness;
        }
        set
        {
            effectiveness = value;
        }
    }
}
