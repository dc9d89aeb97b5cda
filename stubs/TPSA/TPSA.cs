// Stand-in for the third-person shooter kit that TPSA_WeaponController belongs to: the player
// controller, camera, weapon configuration, inventory, damage record, particles, sounds and
// pick-ups, with only the members that the game's scripts call. The player controller fires and
// reloads through the weapon controller. No character animation or IK.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TPSA_Object
{
	public enum Type { Weapon, BulletBox }
}

public class TPSA_FireType
{
	public enum Type { Raycast, Physics, Trajectory }
}

public class TPSA_BulletType
{
	public enum Type { Pistol, Rifle, Sniper, Rocket }
}

[Serializable]
public class TPSA_WeaponConfig
{
	public int WeaponId;
	public bool HasWeapon;
	public bool IsSelected;
	public Transform Weapon;
	public GameObject WeaponGM;
	public Transform LeftHandIK;
	public Vector3 RightHandRotationAdjust;
	public TPSA_FireType.Type FireType;
	public TPSA_BulletType.Type BulletType;
	public int BulletsLeft;
	public int MaxBullets;
	public int BulletBoxCount;
	public int BulletPerShot = 1;
	public float Accuracy;
	public float ShootRange = 800f;
	public float Damage;
	public float Power;
	public GameObject MuzzleFlash;
	public Transform MuzzleFlashPosition;
	public GameObject Capsule;
	public Transform CapsulePosition;
	public float CapsuleForce;
	public GameObject PhysicsFireObject;
	public Transform PhysicsFireObjectPosition;
	public AudioClip ShootSound;
	public AudioClip NoBulletsSound;
	public Texture Crosshair;
	public bool UseScope;
	public Texture Scope;
}

[Serializable]
public class TPSA_InventoryItem
{
	public string Name;
	public int Id;
	public TPSA_Object.Type Type;
	public int Qtd;
}

public class TPSA_Inventory : MonoBehaviour
{
	public List<TPSA_InventoryItem> Items = new List<TPSA_InventoryItem>();

	public TPSA_InventoryItem GetIInventoryItemByType(TPSA_Object.Type type, int id)
	{
		return Items.Find(item => item.Type == type && item.Id == id);
	}

	/// <summary>Adds amount (negative to spend) to the item.</summary>
	public void UseItem(string name, int id, TPSA_Object.Type type, int amount)
	{
		TPSA_InventoryItem item = GetIInventoryItemByType(type, id);
		if (item != null && item.Name == name)
		{
			item.Qtd += amount;
		}
	}
}

public class TPSA_Damage
{
	public RaycastHit hit;
	public Collider collider;
	public Ray ray;
	public float Damage;
	public float Power;
}

public class TPSA_PhysicsFireObject : MonoBehaviour
{
	public TPSA_Damage DamageInformation;
	public Rigidbody SelfRigidBody { get { return GetComponent<Rigidbody>(); } }
}

public class TPSA_PlayerCamera : MonoBehaviour
{
	public GameObject MCamera;
	public Camera CameraObject;
}

[Serializable]
public class TPSA_IKArmSolver
{
	public Transform Target;
}

[Serializable]
public class TPSA_AimController
{
	public Vector3 RightHandRotationAdjust;
	public Transform Character;
}

/// <summary>
/// Moves the living player forward at CurrentSpeed and, while aimed with a weapon in hand, fires
/// the weapon controller on its object each frame that the game's fire button is held. With the
/// button up and the held weapon's magazine empty, it has the weapon controller reload.
/// </summary>
public class TPSA_PlayerController : MonoBehaviour
{
	public TPSA_PlayerCamera PCamera;
	public TPSA_Inventory PInventory;
	public TPSA_IKArmSolver IKArmSolverLeft = new TPSA_IKArmSolver();
	public TPSA_AimController AimController = new TPSA_AimController();
	public bool IsAimed;
	public bool IsHoldingWeapon;
	public float CurrentSpeed;
	public int WeaponId;
	bool isDead;

	void Start()
	{
		if (AimController.Character == null)
		{
			AimController.Character = transform;
		}
	}

	void Update()
	{
		if (isDead)
		{
			return;
		}
		transform.Translate(Vector3.forward * CurrentSpeed * Time.deltaTime);
		TPSA_WeaponController weapons = GetComponent<TPSA_WeaponController>();
		if (IsAimed && WeaponId != 0 && StaticVariables.FireCheck)
		{
			weapons.WhileShooting();
		}
		if (WeaponId != 0 && !StaticVariables.FireCheck && weapons.CurrentSelectedWeapon.BulletsLeft == 0)
		{
			weapons.WhileReloading();
		}
	}

	public void Die()
	{
		isDead = true;
		IsAimed = false;
		CurrentSpeed = 0;
	}

	/// <summary>The aim direction times the selected weapon's power.</summary>
	public Vector3 GetStartingVelocity()
	{
		return PCamera.CameraObject.transform.forward * GetComponent<TPSA_WeaponController>().CurrentSelectedWeapon.Power;
	}
}

/// <summary>A weapon lying in the level: setWeaponOn picks it up on the player's weapon controller.</summary>
public class TPSA_PickObject : MonoBehaviour
{
	public int WeaponId;

	public void setWeaponOn()
	{
		FindObjectOfType<TPSA_WeaponController>().PickUpWeapon(WeaponId);
	}
}

public class TPSA_HitParticle
{
	public static readonly TPSA_HitParticle Instance = new TPSA_HitParticle();
	public Dictionary<string, GameObject> Particles = new Dictionary<string, GameObject>();

	/// <summary>The particle for a tag, or null.</summary>
	public GameObject SelectHitParticle(string tag)
	{
		GameObject particle;
		return Particles.TryGetValue(tag, out particle) ? particle : null;
	}
}

public class TPSA_Sounds
{
	public static readonly TPSA_Sounds Instance = new TPSA_Sounds();
	public List<AudioClip> FxAudios = new List<AudioClip>();
	public Dictionary<string, AudioClip> HitAudios = new Dictionary<string, AudioClip>();

	public AudioClip SelectRandomFxAudio()
	{
		return FxAudios.Count == 0 ? null : FxAudios[UnityEngine.Random.Range(0, FxAudios.Count)];
	}

	public AudioClip SelectHitAudio(string tag)
	{
		AudioClip clip;
		return HitAudios.TryGetValue(tag, out clip) ? clip : null;
	}
}

public static class TPSA_Utils
{
	/// <summary>Plays the clip once on the AudioSource of the object at that spot.</summary>
	public static void PlaySoundAtPosition(AudioClip clip, Vector3 position, float volume, Transform parent, float pitch)
	{
		if (clip == null)
		{
			return;
		}
		AudioSource source = parent.GetComponent<AudioSource>() ?? parent.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip, volume);
	}

	public static void SetParentToObject(GameObject obj, Transform parent)
	{
		obj.transform.parent = parent;
	}
}
