// Stand-in for the 2DxFX plug-in's colour effect component (only its enabled switch is used; nothing is drawn).
using UnityEngine;

public class _2dxFX_Color : MonoBehaviour { }
