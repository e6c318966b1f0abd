/*
 * The tutorial monster's landing and defeat. Land plays a sound, shakes the camera and pops the
 * player upward. A bullet hit spawns mike one unit below, hands it to Tutorial, sets progress to
 * 2, and destroys the barrier and the monster itself.
 */
using UnityEngine;

public class TutorialMonster : MonoBehaviour {
	public AudioClip landSound;
	public GameObject mike;
	public GameObject[] effects;
	public Tutorial tutorialControl;
	public GameObject progressBarrier;

    public void Land()
    {
        SoundEffectPlayer.instance.Play(landSound,false);
        CameraScript.mainCamera.ScreenShake(0.2f,30f,0.2f);
        PlayerScript.instance.body.velocity = new Vector2(0,5);
    }

	void OnBulletHit()
	{
		Vector3 bulge = transform.position;
		bulge.y--;
        GameObject newMike = Instantiate(mike,bulge,Quaternion.identity);
		tutorialControl.mike = newMike.GetComponent<Mike>();
		foreach(GameObject e in effects)
		{
			Instantiate(e,transform.position,transform.rotation);
		}
		Tutorial.tutorialProgress = 2;
		Destroy(progressBarrier);
		Destroy(gameObject);
	}
}
