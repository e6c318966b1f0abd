using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gator : MonoBehaviour {
	public float xSpeed;
	public AudioClip snapSound;
	public Transform levelEndPlunger;

	private MovingPlatformScript movingPlatformScript;
	private bool cutScenePlaying = false;

	void Start() {
		//Okay, so this is where you start new games, not continuing a run
		if (GameControl.respawnPoint == null) {
			StartCoroutine(CutScene());
		}
		movingPlatformScript = this.GetComponent<MovingPlatformScript>();
		if (GameControl.respawnPoint != null) {
			Vector3 position = this.transform.position;
			position.x = GameControl.respawnPoint.position.x - 27;
			this.transform.position = position;
		}
	}

	void Update() {
		if (!cutScenePlaying) {
			//Always smoothly move right
			this.transform.Translate(Vector2.right * xSpeed * Time.deltaTime);

			//Prevent too much separation between camera and gator so the player doesn't get bitten too
			Vector3 position = this.transform.position;
			// Keeps the gator between 27 and 8.8125 units left of the camera centre.
			position.x = Mathf.Clamp(this.transform.position.x, CameraScript.mainCamera.transform.position.x - 27f, CameraScript.mainCamera.transform.position.x - 8.8125f);
			this.transform.position = position;
		}
		
		//Level is ending...
		if (levelEndPlunger.position.x - transform.position.x <= 27.5f) {
			//Gator is swallowing the player... Down down down
			this.transform.Translate(-Vector2.up * xSpeed * 2f * Time.deltaTime);
			// Within 27.5 units of the plunger it sinks at twice xSpeed, and the x clamp above
			// still applies.
			movingPlatformScript.enabled = false;
		}
	}

	public void SnapJaw() {
		//When biting the player...
		if (this.transform.position.y > -2) {
			CameraScript.mainCamera.ScreenShake(0.4f, 20, 0.4f);
			SoundEffectPlayer.instance.Play(snapSound, true);
		}
	}

	public IEnumerator CutScene() {
		cutScenePlaying = true;
		yield return new WaitForSeconds(1f);
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["gator-1"], false));
		yield return new WaitForSeconds(2f);
		// The gator holds still for 3 seconds, through the first line. The second line comes 3
		// seconds after it starts moving.
		cutScenePlaying = false;
		yield return new WaitForSeconds(3f);
		DialogueScript.instance.DisplayText(new Dialogue(LocalizedText.strings["gator-2"], false));
	}
}
