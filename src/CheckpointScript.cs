/*
 * Touching a checkpoint stores a RespawnPoint in GameControl.respawnPoint, holding the position,
 * the facing and the active scene's build index. Every frame, each checkpoint compares the stored
 * position with its own to pick its popped or normal animation, so only the checkpoint at that
 * position shows as popped. Outside demo mode, activation also copies tempNerdCarts into
 * nerdCarts.
 */
using UnityEngine;

public class RespawnPoint
{
	public Vector3 position;
	public bool facingLeft;
	public int sceneNumber;

	public RespawnPoint(Vector3 location, bool faceLeft = false)
	{
		position = location;
		facingLeft = faceLeft;
		sceneNumber = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
	}
}

public class CheckpointScript : MonoBehaviour {

	public AudioClip checkpointSound;
	public GameObject checkpointText;
	private Animator anim;
	private tk2dSpriteAnimator tk2dAnim;
	private tk2dTextMesh textMesh;
	
	public bool startPlayerFacingLeft;
	
	void Awake()
	{
		anim = GetComponent<Animator>();
		tk2dAnim = GetComponentInChildren<tk2dSpriteAnimator>();
		textMesh = checkpointText.GetComponent<tk2dTextMesh>();
	}

	void Update ()
	{
		if (GameControl.respawnPoint != null)
		{
			if (GameControl.respawnPoint.position != transform.position)
			{
				tk2dAnim.Play("Toaster Normal");
				anim.SetBool("popup", false);
			}
			else
			{
				anim.SetBool("popup", true);
				tk2dAnim.Play("Toaster Popped");
			}
		}
		
		Color c = textMesh.color;
		Color d = textMesh.color2;
		
		if (checkpointText.activeSelf)
		{
			// The text fades by 0.04 alpha per frame while it is active, so the fade speed depends
			// on the frame rate. Once the text is deactivated, alpha resets to 1 for its next
			// showing.
			c.a -= 0.04f;
			d.a -= 0.04f;
		}
		else
		{
			c.a = d.a = 1;
		}
		
		textMesh.color = c;
		textMesh.color2 = d;
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			// Touching the current checkpoint again does nothing, so its sound does not repeat.
			if (GameControl.respawnPoint == null ||
			    GameControl.respawnPoint.position != transform.position)
			{
				GameControl.respawnPoint = new RespawnPoint(transform.position, startPlayerFacingLeft);

				GetComponent<AudioSource>().PlayOneShot(checkpointSound);

				if (!GameControl.demoMode)
				{
					System.Array.Copy(GameControl.tempNerdCarts, GameControl.nerdCarts, GameControl.nerdCarts.Length);
				}
			}
		}
	}
}
