// Stand-in for the NGUI UI library: UIPanel, the root that draws the widgets under it (empty here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
