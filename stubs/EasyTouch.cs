// A stand-in for the EasyTouch plug-in's Gesture, not the plug-in itself: the object a touch picked.
// A touch reaches a menu as EasyTouch's broadcast does: SendMessage("On_TouchStart", gesture).
using UnityEngine;

public class Gesture
{
    public GameObject pickObject;
}
