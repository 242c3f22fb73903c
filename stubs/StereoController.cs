// Stand-in for the Cardboard StereoController: there is no stereo rendering here.
using UnityEngine;

public class StereoController : MonoBehaviour
{
	public void UpdateStereoValues() { }
}
