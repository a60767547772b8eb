// The IK scene: a chain of IKMember links and a LIK chain, each dragged with the mouse.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public partial class Scenes
	{
		void IK()
		{
			Common("UI Root");
		}
	}
}
