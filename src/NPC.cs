using UnityEngine;

/// <summary>
/// Shared base for staff. Simulator finds admins and doctors by Name, not by reference, so names
/// must stay unique.
/// </summary>
public abstract class NPC
{
    private string name;
    private bool active;

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    public bool Active
    {
        get
        {
            return active;
        }
        set
        {
            active = value;
        }
    }
}
