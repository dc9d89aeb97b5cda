using UnityEngine;

public class EnemyScript : MonoBehaviour
{
	[System.Serializable]
	public class Anim
	{
		public AnimationClip FireAnimation;
		public AnimationClip DeathAnimation;
		public AnimationClip IdleAnimation;
		public AnimationClip RunAnimation;
	}

	public Anim anim;//Animation data
	public Transform target;//Enemy target
	public GameObject prefab_timer;//helper timer prefab
	public GameObject MuzzleFlash;//Muzzle for shooting
	public PlayerHealth  PlayerHealthSript;
	private Timer SoldierFireTimer;// secondary timer for Soldier
	private float dist;//Distance measuring
	/// <summary>
	/// bool to hold the Enemy Activity
	/// </summary>
	public bool isDestroyed = false;
	int EnemyHealthFactor=10;
	bool oneTime=true;
	public Transform Target;

	public float levelDistance;
	public GameObject Player;
	public GameObject SoundManager;

	public GameObject go;
	public int EnemyHealth=100;
	public bool insideBank=true;
	private void Start()
	{
		if(!StaticVariables.CarLevel)
		{
			// On car levels the target is set each frame in Update from the "Player" tag instead.
			target=Target=Player.transform;
		}
		
		SoldierFireTimer = CreateTimer(1.0f);
		SoldierFireTimer.StartTimer();
		
	}
	
	private void Update()
	{
		// Enemies aim at the car while the player drives it, and otherwise at the player.
		if(StaticVariables.PersonCarControls)
		{
			target=GameObject.FindGameObjectWithTag("CarPlayer").transform;
		}
		else if(StaticVariables.CarLevel)
		{
			go=GameObject.FindGameObjectWithTag("Player");
			target=Target=go.transform;
		}
		else
		{
			target=Target;
		}

		dist = Vector3.Distance(target.transform.position, transform.position);

		if (isDestroyed == false)
		{
			if(insideBank==false)
			{
				if(dist<StaticVariables.LevelDistance)
				{
					// On car levels the agent is switched off while in range so the enemy stands
					// and fires. It is switched back on once the target leaves range.
					if(StaticVariables.CarLevel)
					{
						GetComponent<NavMeshAgent>().enabled=false;
					}
					lookTowardsPlayer();
					
					if (SoldierFireTimer.Toggle())
					{
						// When the player is driving, a shot only flashes the muzzle and deals no
						// damage.
						if(!StaticVariables.PersonCarControls)
						{
							PlayerHealthSript.PlayerHealthHandle();
						}
						if(!StaticVariables.PersonCarControls)
						{
							SoundManager.GetComponent<SoundManagerScript>().PlaySoldierGunSound();
						}
						MuzzleFlash.SetActive(true);
						// The flash is hidden again after 0.2 seconds.
						Invoke("muzzleFireDisable", 0.2f);
					}
				}
				else
				{
					if(!StaticVariables.CarLevel)
					{
						looktowardsPlayerIdle();
					}
					else
					{
						if(StaticVariables.CarLevel)
						{
							GetComponent<NavMeshAgent>().enabled=true;
						}
						Running();
					}
				}
			}
			else
			{
				// Enemies inside the bank wait until isFiring is set. Their shots damage the
				// player even while driving.
				if(StaticVariables.isFiring)
				{
					lookTowardsPlayer();
					if (SoldierFireTimer.Toggle())
					{
						PlayerHealthSript.PlayerHealthHandle();
						
						if(!StaticVariables.PersonCarControls)
						{
							SoundManager.GetComponent<SoundManagerScript>().PlaySoldierGunSound();
						}
						MuzzleFlash.SetActive(true);
						Invoke("muzzleFireDisable", 0.2f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Soldier looks at Player for every frame pos to face him at all time
	/// </summary>
	private void lookTowardsPlayer()
	{
		
		gameObject.transform.LookAt(target);
		animation.CrossFade(anim.FireAnimation.name, 0.1f);
	}

	/// <summary>
	/// idle rotation
	/// </summary>
	private void looktowardsPlayerIdle()
	{
		
		gameObject.transform.LookAt(target);
		animation.CrossFade(anim.IdleAnimation.name, 0.1f);
	}
	/// <summary>
	/// Enemy run towards player
	/// </summary>
	
	private void Running()
	{
		animation.CrossFade(anim.RunAnimation.name, 0.1f);
	}
	
	/// <summary>
	/// Disables the selected muzzle point after Instantiation
	/// </summary>
	private void muzzleFireDisable()
	{
		MuzzleFlash.SetActive(false);
	}
	
	/// <summary>
	/// Enemy Death handling
	/// </summary>
	public void EnemyDeath()
	{
		// Each hit removes 10 and death needs health below zero, so 100 health takes 11 hits (100
		// - 110 = -10).
		EnemyHealth=EnemyHealth-EnemyHealthFactor;
		if(EnemyHealth<0)
		{
			// oneTime keeps a kill from being counted twice when hits continue after death.
			if(oneTime)
			{
				isDestroyed = true;
				oneTime=false;
				animation.CrossFade(anim.DeathAnimation.name, 0.1f);
				StaticVariables.noOfEnemyKilled++;
				EventBroadcaster.EnemySoldierDestroyed();
				if(StaticVariables.CarLevel)
				{
					GetComponent<NavMeshAgent>().enabled=false;
				}
				
				// This relies on the SpriteRenderer being the fifth child of the enemy.
				gameObject.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled=false;
				// Both checks run 2 seconds after death, letting the death animation play.
				Invoke ("LevelCompleted", 2);
				Invoke ("MidLevel", 2);
			}

		}
	}



	/// <summary>
	/// creates a timer with the assigned delay
	/// </summary>
	/// <returns>The timer.</returns>
	/// <param name="delay_">Delay_ for every Seconds.</param>
	private Timer CreateTimer(float delay_)
	{
		GameObject timerObject = (GameObject)GameObject.Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
		Timer timer = timerObject.GetComponent<Timer>();
		timer.SetTimeDuration(delay_);
		
		return timer;
	}
	void LevelCompleted()
	{
		// The level completes only when the kill count equals TotalEnemies exactly.
		if(StaticVariables.TotalEnemies==StaticVariables.noOfEnemyKilled)
		{
			StaticVariables.LevelCompleted=true;
		}
		if(StaticVariables.CarLevel)
		{
			GetComponent<NavMeshAgent>().enabled=false;
		}
		if(StaticVariables.LevelCount==9)
		{
			gameObject.SetActive(false);
		}

		
	}

	void MidLevel()
	{
		// On level 9, the fifth kill marks the middle of the level; a sixth kill within the 2 s
		// delay has already raised the count.
		if(StaticVariables.LevelCount==9 && StaticVariables.noOfEnemyKilled>=5)
		{
			StaticVariables.MidLevel=true;
		}
	}

}
