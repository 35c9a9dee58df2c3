/*
 * A ScriptableObject asset, creatable from the asset menu, holding one entry's name, icon, target
 * path and video clip.
 */
using UnityEngine;
using UnityEngine.Video;

[CreateAssetMenu(fileName = "ItemData", menuName = "MyGame/ItemData")]
public class ItemData : ScriptableObject
{
    public string itemName;
    public Sprite icon;
    public string exePath;
    public VideoClip videoClip;
}
