// Stand-in for TextMeshPro (TMPro): a text graphic and a dropdown's value, nothing more.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic { public string text; }
    public class TMP_Dropdown : MonoBehaviour { public int value; }
}
