/// <summary>
/// A pickup whose Collected sets hasKey to true on the player.
/// </summary>
public class AddKey : PickupScript 
{
	void Collected()
	{
		PlayerScript.instance.hasKey = true;
	}
}
