using UnityEngine;

/// <summary>
/// Moves the chara's CharacterController along inputMoveDirection each frame.
/// </summary>
public class CharacterMotorZ : MonoBehaviour {
	public Vector3 inputMoveDirection = Vector3.zero;
	public float speed = 5f;

	CharacterController controller;

	void Awake() {
		controller = GetComponent<CharacterController>();
	}

	void Update() {
		controller.Move(inputMoveDirection * speed * Time.deltaTime);
	}
}
