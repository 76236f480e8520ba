/*
 * Holds a title and an integer cost in private fields.
 */
using UnityEngine;

public class Req
{
    private string title;
    private int cost;
}
