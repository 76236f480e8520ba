/*
 * Mail item listed by UIManager.UpdateMail. Simulator gives each mail a Task with the same Title
 * and Sender and stamps an increasing Index. ClearMail finds the mail by Index, then removes its
 * task by matching Sender reference and Title, so those values must not change while the mail is
 * open.
 */
using UnityEngine;

public class TMail
{
    private int index;
    private string title;
    private string content;
    private NPC sender;
    private bool task;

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

    public string Content
    {
        get
        {
            return content;
        }
        set
        {
            content = value;
        }
    }

    public NPC Sender
    {
        get
        {
            return sender;
        }
        set
        {
            sender = value;
        }
    }

    public bool Task
    {
        get
        {
            return task;
        }
        set
        {
            task = value;
        }
    }

    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }
}
