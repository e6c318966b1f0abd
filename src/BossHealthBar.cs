using UnityEngine;

public class BossHealthBar : MonoBehaviour 
{
	// This script draws a health bar above the boss fight that will correspond to the boss health
	// Higher health means that more of the bar will be visible.
	public float health = 100;
	private float healthBarHeight = 81; // The height of the bar.
	public tk2dTiledSprite healthBar;
	public tk2dTiledSprite lostHealthBar; // The bar that has the percentage of health that was lost.
	public float lostBarDisplayTime; // How long it takes until the lost bar disappears.
	public EnemyScript linkedToEnemy; // If this is set to an enemy, the health bar will change to update the enemy health.
	public float startHealth; // Maximum health
	
	private float lostBarTimer = 0;
	private float previousHealth;

	public static BossHealthBar instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// The inspector height overrides the 81 default, and the clamp below follows it.
		healthBarHeight = healthBar.dimensions.y;
		if(linkedToEnemy != null)
		{
			// A linked enemy's health at Start becomes the full-bar value.
			startHealth = linkedToEnemy.health;
			health = startHealth;
		}
	}

	// Set the Y height of the bar to be between 0 and its full height.
	// By setting the percentage of health between 0 to the height of the bar.
	// The current amount of displayed health and the lost amount of health are the same when the boss
	// is not getting hurt (they are behind the health). After being damaged, the lost bar is displayed
	// for lostBarDisplayTime seconds before disappearing.
	void Update ()
	{
		if(linkedToEnemy != null)
		{
			health = linkedToEnemy.health;
		}
		Vector2 dimensions = healthBar.dimensions;
		// For example, 50 of 200 health on an 81-high bar gives a height of 20.25.
		dimensions.y = Mathf.Clamp(health / startHealth * healthBarHeight, 0f, healthBarHeight);
		healthBar.dimensions = dimensions;

		// The lost bar stays at its old size until lostBarDisplayTime has passed without further
		// damage.
		if(lostHealthBar.dimensions != healthBar.dimensions)
		{
			if(lostBarTimer < lostBarDisplayTime)
				lostBarTimer += Time.deltaTime;
			else
			{
				lostHealthBar.dimensions = healthBar.dimensions;
				lostBarTimer = 0;
			}
		}
		// Every new hit restarts the timer, so the lost bar catches up only once the hits stop.
		if(previousHealth != health)
		{
			lostBarTimer = 0;
		}
		previousHealth = health;
	}
}
