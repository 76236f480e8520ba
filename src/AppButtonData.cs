/*
 * Editor-creatable asset pairing an app icon sprite with a Text reference.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "AppButtonData", menuName = "AppButtons", order = 1)]
public class AppButtonData : ScriptableObject
{
    public Sprite Icon;
    public Text SubText;
}
