// A stand-in for the EasyFontTextMesh text plug-in, not the plug-in itself: a label's text, with no
// rendering.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text;
}
