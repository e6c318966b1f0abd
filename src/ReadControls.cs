using UnityEngine;

/// <summary>
/// Reads the player's actions once a frame into static flags that every menu and the player read.
/// Held flags are true every frame the button is down, Press flags on the first frame only, Up
/// flags on the release frame. One instance is kept across scenes, and it runs in Update with no
/// scaled time, so the flags keep changing while the game is paused.
/// </summary>
public class ReadControls : MonoBehaviour
{
	public static ReadControls instance;

	public static bool a;
	public static bool aPress;
	public static bool aUp;
	public static bool b;
	public static bool bPress;
	public static bool x;
	public static bool xPress;
	public static bool yPress;
	public static bool ok;
	public static bool okPress;
	public static bool cancelPress;
	// A press, not held: it toggles pause.
	public static bool start;
	public static bool startUp;
	public static bool anyButtonPress;
	public static bool leftBumper;
	public static bool leftBumperPress;
	public static bool rightBumper;
	public static bool rightBumperPress;
	public static bool leftTrigger;
	public static bool rightTrigger;
	// Each axis is exactly -1, 0 or 1.
	public static Vector2 control;
	// Non-zero only on the frame a direction is first pushed.
	public static Vector2 controlTap;

	public CharacterActions characterActions;

	void Awake()
	{
		// A later copy shares the kept instance's actions, so a menu holding it rebinds the same set.
		if (instance != null && instance != this)
		{
			characterActions = instance.characterActions;
			Destroy (this);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		characterActions = new CharacterActions ();
		// Bindings saved by ControlConfigMenu.
		if (PlayerPrefs.HasKey ("Bindings"))
			characterActions.Load (PlayerPrefs.GetString ("Bindings"));
	}

	void Update()
	{
		if (instance != this)
			return;
		CharacterActions actions = characterActions;

		a = actions.jump.IsPressed;
		aPress = actions.jump.WasPressed;
		aUp = actions.jump.WasReleased;
		b = actions.punch.IsPressed;
		bPress = actions.punch.WasPressed;
		x = actions.shoot.IsPressed;
		xPress = actions.shoot.WasPressed;
		yPress = actions.item.WasPressed;
		ok = a;
		okPress = aPress;
		cancelPress = actions.cancel.WasPressed;
		start = actions.start.WasPressed;
		startUp = actions.start.WasReleased;
		leftBumper = actions.leftBumper.IsPressed;
		leftBumperPress = actions.leftBumper.WasPressed;
		rightBumper = actions.rightBumper.IsPressed;
		rightBumperPress = actions.rightBumper.WasPressed;
		leftTrigger = actions.leftTrigger.IsPressed;
		rightTrigger = actions.rightTrigger.IsPressed;

		anyButtonPress = aPress || bPress || xPress || yPress || start || cancelPress || leftBumperPress || rightBumperPress
			|| actions.leftTrigger.WasPressed || actions.rightTrigger.WasPressed;

		control = new Vector2 (Axis (actions.left.IsPressed, actions.right.IsPressed), Axis (actions.down.IsPressed, actions.up.IsPressed));
		controlTap = new Vector2 (Axis (actions.left.WasPressed, actions.right.WasPressed), Axis (actions.down.WasPressed, actions.up.WasPressed));
	}

	static float Axis(bool negative, bool positive)
	{
		return (positive ? 1f : 0f) - (negative ? 1f : 0f);
	}
}
