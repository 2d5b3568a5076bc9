/*
 * Test screen whose buttons make a serialized Monster attack. Its lifecycle overrides only call
 * the base class.
 */
using UnityEngine;

public class ScreenShotScreen : SSController {

	[SerializeField]
	private Monster monster;

	public override void Awake () {
		base.Awake ();
	}
	
	public override void Start () {
		base.Start ();
	}

	public override void OnStartWithoutSceneManager () {
	}
	
	public override void OnShow () {

		base.OnShow ();
	}
	
	public override void OnSet (object data) {

	}



	/// <summary>
	/// Index 1 attacks vertically up, 2 and 3 horizontally right and left, and 4–7 along the four
	/// diagonals. Any other value does nothing.
	/// </summary>
	public void OnAttackPressed (int i) {

		switch (i) {

		case 1:
			monster.Attack(GridPos.Direction.VerticalTop);
			break;
		case 2:
			monster.Attack(GridPos.Direction.HorizontalRight);
			break;
		case 3:
			monster.Attack(GridPos.Direction.HorizontalLeft);
			break;

		case 4:
			monster.Attack(GridPos.Direction.DiagonalRightUp);
			break;
		case 5:
			monster.Attack(GridPos.Direction.DiagonalRightDown);
			break;
		case 6:
			monster.Attack(GridPos.Direction.DiagonalLeftUp);
			break;
		case 7:
			monster.Attack(GridPos.Direction.DiagonalLeftDown);
			break;

		}
	}
}
