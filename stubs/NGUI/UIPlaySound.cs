// Stand-in for the NGUI UI library: UIPlaySound, the clip a button plays when clicked (only the clip is kept).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
}
