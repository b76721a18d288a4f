// Stand-in for NGUI's label widget: only the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
