/*
 * Staff subtype with no state of its own; owning an open task idles it.
 */
using UnityEngine;

public class Doctor : NPC
{

}
