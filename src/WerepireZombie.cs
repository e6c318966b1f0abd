/*
 * Plays a cutscene around a dropped pickup. Dialogue shows a line, stops the music and freezes the
 * player in CutScene state. Dialogue2 starts PlayerWalkOff, which walks the player right, shows
 * more lines and hides the player. It then launches a spawned object upward, starts particles,
 * brings the player back left to collect it, and walks them off again.
 */
using System.Collections;
using UnityEngine;

public class WerepireZombie : MonoBehaviour {
	public ParticleSystem particles;
	public GameObject spriteObject;
	public SirWerepireBoss bossControl;
	public GameObject sexforce;
	public void Dialogue () {
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-12"], false));
		MusicPlayer.instance.music.Stop();
		MusicPlayer.instance.resetOnDeath = true;
		PlayerScript.instance.state = PlayerScript.State.CutScene;
		PlayerScript.instance.body.velocity = Vector2.zero;
	}

	public void Dialogue2 () {
		StartCoroutine(PlayerWalkOff());
	}

	IEnumerator PlayerWalkOff () {
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-13"], false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
		// Velocity is forced each frame until the player passes x 5; rotation zero faces right and
		// 180 faces left.
		while (PlayerScript.instance.transform.position.x < 5) {
			PlayerScript.instance.transform.eulerAngles = Vector3.zero;
			PlayerScript.instance.body.velocity = new Vector2(5, 0);
			yield return null;
		}
		PlayerScript.instance.body.velocity = Vector2.zero;
		// Unparented so the particles no longer move with this object.
		particles.transform.parent = null;
		PlayerScript.instance.transform.eulerAngles = new Vector3(0, 180, 0);
		yield return new WaitForSeconds(1);
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-14"], false));
		yield return StartCoroutine(DialogueScript.instance.WaitForText(false));
		PlayerScript.instance.transform.eulerAngles = Vector3.zero;
		while (PlayerScript.instance.transform.position.x < 10) {
			PlayerScript.instance.body.velocity = new Vector2(5, 0);
			yield return null;
		}
		PlayerScript.instance.body.velocity = Vector2.zero;
		PlayerScript.instance.gameObject.SetActive(false);
		yield return new WaitForSeconds(1);
		Vector3 dropSpawnPosition = transform.position;
		dropSpawnPosition.y = -2.25f;
		// Spawned at this object's x and y -2.25, and launched upward at 14 units per second.
		GameObject droppedObject = Instantiate(sexforce, dropSpawnPosition, Quaternion.identity);
		droppedObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 14);
		ParticleSystem.EmissionModule emResurrection = particles.emission;
		emResurrection.enabled = true;
		yield return new WaitForSeconds(4);
		PlayerScript.instance.gameObject.SetActive(true);
		PlayerScript.instance.transform.eulerAngles = new Vector3(0, 180, 0);
		// Walks left until within 0.3 units right of the object's current x.
		while (PlayerScript.instance.transform.position.x > droppedObject.transform.position.x + 0.3f) {
			PlayerScript.instance.body.velocity = new Vector2(-5, 0);
			yield return null;
		}
		PlayerScript.instance.body.velocity = Vector2.zero;
		// Sent with default options, so the object needs a PickedUp receiver.
		droppedObject.SendMessage("PickedUp");
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["werepire-15"], false));
		yield return new WaitForSeconds(0.5f);
		PlayerScript.instance.transform.eulerAngles = Vector3.zero;
		while (PlayerScript.instance.transform.position.x < 10) {
			PlayerScript.instance.body.velocity = new Vector2(5, 0);
			yield return null;
		}
		PlayerScript.instance.body.velocity = Vector2.zero;
		PlayerScript.instance.gameObject.SetActive(false);
	}
}
