// The IK scene: an IKMember chain and a LIK chain, each with a limited joint, each dragged with the mouse.
using UnityEngine;
using static Host.Kit;

namespace Host
{
	public partial class Scenes
	{
		void IK()
		{
			Common("UI Root");
			// One world unit a pixel: the screen's centre is the origin.
			GameObject cam = Obj("MainCamera", null, new Vector3(0f, 0f, -1000f));
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>().orthographicSize = Screen.height / 2f;

			IKMember[] members = new IKMember[3];
			for (int i = 0; i < members.Length; i++)
			{
				members[i] = Add<IKMember>("IKMember" + i, null, new Vector3(-400f + 100f * i, 200f, 0f));
				members[i].Lenght = 100f;
			}
			members[0].nnb = new[] { members[1] };
			members[1].nnb = new[] { members[0], members[2] };
			members[2].nnb = new[] { members[1] };
			// The middle joint bends at most half a turn, starting a quarter turn from its first neighbour.
			members[1].UseFixedAngledPair = true;
			members[1].fpr = new FixedAngledPair { Member0 = members[0], Member1 = members[2], StartAngle = 90f, AngleOfFreedom = 180f };
			for (int i = 1; i < members.Length; i++)
			{
				members[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 40f);
				members[i].gameObject.AddComponent<DraggableIKMember>();
			}

			LIK[] links = new LIK[3];
			for (int i = 0; i < links.Length; i++)
			{
				links[i] = Add<LIK>("LIK" + i, null, new Vector3(200f, 200f - 100f * i, 0f));
				links[i].LenghtToParent = 100f;
			}
			for (int i = 0; i < links.Length; i++)
			{
				links[i].Parent = i > 0 ? links[i - 1] : null;
				links[i].Child = i < links.Length - 1 ? links[i + 1] : null;
			}
			links[1].ShouldAngleBeLimited = true;
			links[1].StartAngle = 90f;
			links[1].AngleLimit = 180f;
			links[0].gameObject.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 40f);
			links[0].gameObject.AddComponent<DraggableLIK>();
		}
	}
}
