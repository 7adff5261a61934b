// Stand-in for Standard Assets' ThirdPersonCharacter: Move only turns the character to face the move.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public void Move (Vector3 move, bool crouch, bool jump)
		{
			if (move.magnitude > 0)
				transform.rotation = Quaternion.LookRotation (move);
		}
	}
}
