// Stand-in for the Standard Assets CharacterMotor (not the asset itself): holds whether the player
// may control the walking character.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public bool canControl = true;
}
