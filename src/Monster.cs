/*
 * Fires animation triggers for one monster and runs a spring-like knockback that pulls it back to
 * a rest position. Awake picks the Animator, from animatorObject if set or else from this object.
 * Start records the current position as the rest point. While impulse is non-zero, Update moves
 * the transform and decays the impulse until the monster snaps back to rest. The other methods
 * fire named Animator triggers, which the controller must define.
 */
using UnityEngine;

public class Monster : MonoBehaviour
{
	[SerializeField] private GameObject animatorObject;

	private Animator animator;

	public Vector3 impulse = Vector3.zero;
	/// <summary>
	/// Rest position the spring pulls toward. Start sets it from the starting position.
	/// </summary>
	public Vector3 impulsParent = Vector3.zero;

	private static Vector3 faceToRight = new Vector3(1f, 1f, 1f);
	private static Vector3 faceToLeft = new Vector3(-1f, 1f, 1f);

	void Awake() {
		if (animatorObject != null) {
			animator = animatorObject.GetComponent<Animator> ();
		} else {
			animator = GetComponent<Animator> ();
		}
	}

	// Use this for initialization
	void Start()
	{
		impulsParent = transform.position;
	}

	// Update is called once per frame
	void Update()
	{
		// Setting impulse to any non-zero vector starts the motion. Each frame, the impulse loses
		// a dt share of itself and the current offset from rest, then the damping factor cuts it
		// by about 10% at 60 fps (dt about 0.0167).
		if (impulse != Vector3.zero) {

			transform.position += impulse * Time.deltaTime;
			transform.position += (impulsParent - transform.position) * Time.deltaTime;
            
			impulse -= impulse * Time.deltaTime;
			impulse -= (transform.position - impulsParent);

			impulse *= (1f - 6f * Time.deltaTime);

			// Snaps to rest once the offset is under 2·dt (about 0.033 units at 60 fps) and speed
			// is under 2, so the motion ends exactly at impulsParent.
			if ((transform.position - impulsParent).magnitude < 2f * Time.deltaTime &&
				impulse.magnitude < 2f) {

				impulse = Vector3.zero;
				transform.position = impulsParent;

			}

		}
	}

	public void StartIdle() {
		animator.SetTrigger("startIdle");
	}

	public void StartDrag() {
		animator.SetTrigger("startDrag");
	}

	public void EndDrag() {
		animator.SetTrigger("endDrag");
	}

    public void Dead() {
    	animator.SetTrigger("dead");
    }

    public void Plus() {
        animator.SetTrigger("plus");
    }

    public void StartFloat() {
        animator.SetTrigger("startFloat");
    }

	public void Floating() {
		animator.SetTrigger("Floating");
	}

    public void EndFloat() {
        animator.SetTrigger("endFloat");
    }

    public void Put() {
        animator.SetTrigger("put");
    }

    public void Win() {
        animator.SetTrigger("win");
    }

	/// <summary>
	/// Left-facing directions reuse the right-facing triggers with the x scale flipped to -1, which
	/// mirrors the sprite. Vertical directions leave the scale as it is.
	/// </summary>
	public void Attack(GridPos.Direction direction) {

		if (direction == GridPos.Direction.HorizontalRight) {

			transform.localScale = faceToRight;
			animator.SetTrigger ("attackRight");

		} else if (direction == GridPos.Direction.HorizontalLeft) {

			transform.localScale = faceToLeft;
			animator.SetTrigger ("attackRight");

		} else if (direction == GridPos.Direction.VerticalTop) {

			animator.SetTrigger ("attackUp");

		} else if (direction == GridPos.Direction.VerticalDown) {

			animator.SetTrigger ("attackUp");

		} else if (direction == GridPos.Direction.DiagonalRightUp) {

			transform.localScale = faceToRight;
			animator.SetTrigger ("attackRightUp");

		} else if (direction == GridPos.Direction.DiagonalLeftUp) {

			transform.localScale = faceToLeft;
			animator.SetTrigger ("attackRightUp");

		} else if (direction == GridPos.Direction.DiagonalRightDown) {

			transform.localScale = faceToRight;
			animator.SetTrigger ("attackRightDown");

		} else if (direction == GridPos.Direction.DiagonalLeftDown) {

			transform.localScale = faceToLeft;
			animator.SetTrigger ("attackRightDown");

		}

	}


}
