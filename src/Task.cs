/*
 * Work item owned by an NPC. Each tick CalculateTasks lowers an admin owner's happiness or idles a
 * doctor owner, both looked up by Name. ClearMail finds the task by Owner reference and Title.
 */
using UnityEngine;

public class Task
{
    private string title;
    private string description;
    private NPC owner;
    private int timeToComplete;

    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

    public NPC Owner
    {
        get
        {
            return owner;
        }
        set
        {
            owner = value;
        }
    }

    public int TimeToComplete
    {
        get
        {
            return timeToComplete;
        }
        set
        {
            timeToComplete = value;
        }
    }
}
