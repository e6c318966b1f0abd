/*
 * Defines the player's fourteen input actions, each with its default keyboard keys, as one
 * InControl action set. ReadControls builds a single set in Awake and loads any bindings saved
 * under the "Bindings" preference over these defaults. Every frame, ReadControls turns the actions
 * into its static flags: jump feeds a and ok, punch b, shoot x, item yPress, and the four
 * directions become the control and controlTap axes.
 */
using InControl;

/// <summary>
/// The player's buttons and directions as InControl actions, with the default keys. ReadControls
/// reads them every frame; ControlConfigMenu lists, rebinds, resets and saves them by Name.
/// </summary>
public class CharacterActions : PlayerActionSet
{
	public PlayerAction jump;
	public PlayerAction shoot;
	public PlayerAction punch;
	public PlayerAction item;
	public PlayerAction start;
	public PlayerAction cancel;
	public PlayerAction leftBumper;
	public PlayerAction rightBumper;
	public PlayerAction leftTrigger;
	public PlayerAction rightTrigger;
	public PlayerAction up;
	public PlayerAction down;
	public PlayerAction left;
	public PlayerAction right;

	/// <summary>
	/// Every action is created before any binding is added, since each binding below goes onto an
	/// action field.
	/// </summary>
	public CharacterActions()
	{
		jump = CreatePlayerAction ("Jump");
		shoot = CreatePlayerAction ("Shoot");
		punch = CreatePlayerAction ("Punch");
		item = CreatePlayerAction ("Item");
		start = CreatePlayerAction ("Start");
		cancel = CreatePlayerAction ("Cancel");
		leftBumper = CreatePlayerAction ("LeftBumper");
		rightBumper = CreatePlayerAction ("RightBumper");
		leftTrigger = CreatePlayerAction ("LeftTrigger");
		rightTrigger = CreatePlayerAction ("RightTrigger");
		up = CreatePlayerAction ("Up");
		down = CreatePlayerAction ("Down");
		left = CreatePlayerAction ("Left");
		right = CreatePlayerAction ("Right");

		// Each call records the key both as a default and as a live binding, so Reset later
		// returns to exactly these keys. Jump has two, Z and Space, and either one held counts as
		// pressed.
		jump.AddDefaultBinding (Key.Z);
		jump.AddDefaultBinding (Key.Space);
		shoot.AddDefaultBinding (Key.X);
		punch.AddDefaultBinding (Key.C);
		item.AddDefaultBinding (Key.V);
		start.AddDefaultBinding (Key.Return);
		cancel.AddDefaultBinding (Key.Backspace);
		leftBumper.AddDefaultBinding (Key.Q);
		rightBumper.AddDefaultBinding (Key.W);
		leftTrigger.AddDefaultBinding (Key.A);
		rightTrigger.AddDefaultBinding (Key.S);
		up.AddDefaultBinding (Key.UpArrow);
		down.AddDefaultBinding (Key.DownArrow);
		left.AddDefaultBinding (Key.LeftArrow);
		right.AddDefaultBinding (Key.RightArrow);
	}
}
