/*
 * Walks the player along a computed grid path, one frame at a time, and reports the result to
 * whichever IMouseMover asked for the move. MoveToSquare or MoveNextToSquare installs a mover, an
 * NPCPath and, optionally, a square to face. Update then steps the player toward path.Current() at
 * speed units per second and advances through the path points. At the end it turns the player
 * toward the facing square and calls Arrived; if the path failed it calls Failed instead. Starting
 * a new move, or calling Cancel, makes the previous mover receive Failed. Awake stores the
 * component in the static instance, which other code uses to reach this controller.
 */
using UnityEngine;

[AddComponentMenu("Player/MoveControllerPathfinder")]
public class MoveControllerPathfinder : MonoBehaviour {
	public static MoveControllerPathfinder instance;

	public float speed = 4f;

	NPCPath path;
	IMouseMover mover;
	Square facing;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Divides world x and z by the grid's square size and rounds to the nearest index. For
	/// example, with a square size of 2, x = 4.9 gives 2.45, which rounds to column 2.
	/// </summary>
	public static Square SquareAt(Vector3 position) {
		return Grid.GetSquare(new IntVector2(Mathf.RoundToInt(position.x / Grid.squareSize.x), Mathf.RoundToInt(position.z / Grid.squareSize.y)));
	}

	public static Square PlayerSquare() {
		return SquareAt(Player.transform.position);
	}

	public void MoveToSquare(Square square, IMouseMover newMover) {
		Begin(newMover, null);
		path = new NPCPath(Player.transform.position, square.transform.position, 0f);
	}

	public void MoveNextToSquare(Square square, IMouseMover newMover) {
		Begin(newMover, square);
		Square start = PlayerSquare();
		// Starting from the failed path lets the first successful neighbour path win. If every
		// neighbour is blocked or unreachable, Update sees Failed and notifies the mover.
		path = NPCPath.failed;
		for (int x = -1; x <= 1; x++) {
			for (int y = -1; y <= 1; y++) {
				Square s = Grid.GetSquare(square.location + new IntVector2(x, y));
				if (s == null || s == square || !s.Passable) continue;
				// If the player already stands on a neighbour, that path is taken at once and the
				// remaining neighbours are not searched.
				if (s == start) {
					path = new NPCPath(Player.transform.position, s.transform.position, 0f);
					return;
				}
				NPCPath p = new NPCPath(Player.transform.position, s.transform.position, 0f);
				if (!p.Failed && (path.Failed || p.Length < path.Length)) path = p;
			}
		}
	}

	/// <summary>
	/// The new mover is stored before the old one hears Failed, so the old mover no longer gets
	/// Arrived or Failed from Update.
	/// </summary>
	void Begin(IMouseMover newMover, Square target) {
		IMouseMover old = mover;
		mover = newMover;
		facing = target;
		if (old != null) old.Failed();
	}

	public void Cancel() {
		Begin(null, null);
		Stop();
	}

	void Stop() {
		path = null;
		mover = null;
		SetMoving(false);
	}

	void SetMoving(bool moving) {
		if (Player.representation != null) Player.representation.charAnim.SetMoving(moving);
	}

	void Update() {
		if (mover == null) return;
		// The mover is copied first because Stop clears the field, and the callback must still
		// reach it.
		IMouseMover m = mover;
		if (path.Failed) {
			Stop();
			m.Failed();
			return;
		}

		Transform t = Player.transform;
		Vector3 target = path.Current();
		// Keeps the player's own height, so both the movement and the facing stay horizontal.
		target.y = t.position.y;
		Vector3 delta = target - t.position;
		float step = speed * Time.deltaTime;
		// Only when the remaining distance fits inside one frame's step does the player snap onto
		// the point and move on to the next one.
		if (delta.magnitude > step) {
			t.position += delta.normalized * step;
			t.rotation = Quaternion.LookRotation(delta);
			SetMoving(true);
			return;
		}

		t.position = target;
		path.Advance();
		if (!path.Finished) return;

		if (facing != null) {
			Vector3 look = facing.transform.position - t.position;
			look.y = 0;
			if (look.sqrMagnitude > 0f) t.rotation = Quaternion.LookRotation(look);
		}
		Stop();
		m.Arrived();
	}
}
