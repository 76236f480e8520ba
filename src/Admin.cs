/*
 * Staff member whose happiness open tasks lower and EndDay turns into funds.
 */
using UnityEngine;

public class Admin : NPC
{
    private float happiness;

    public float Happiness
    {
        get
        {
            return happiness;
        }
        set
        {
            happiness = value;
        }
    }
}
