/*
 * Holds a transmitting admin, a message, a hint, four option strings and a solution number.
 */
using UnityEngine;

public class Transmit
{
    private Admin transmitter;
    private string message;
    private string hint;
    private string Option1;
    private string Option2;
    private string Option3;
    private string Option4;
    private int solution;
}
