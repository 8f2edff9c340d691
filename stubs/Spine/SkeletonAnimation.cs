// Stand-in for the Spine runtime (Spine.Unity): the component that plays a skeleton animation; the scripts only look it up.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
	}
}
