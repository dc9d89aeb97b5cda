/*
 * Drives the weapon UI: WeaponButton cycles the held weapon, ZoomButtonFunc toggles aiming and
 * shows the fire button, and Update enables the scope only for weapon 5 while the sniper toggle is
 * on.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour {
	public GameObject Weapon;
	public GameObject ZoomButton;
	public GameObject ZoomOutButton;
	public GameObject FireButton;
	public GameObject SniperButton;
	public GameObject[] HoldWeapon;
	public TPSA_PlayerController PlayerShooting;
	public TPSA_WeaponController PlayerWeapon;
	public TPSA_PlayerCamera PlayerCamera;
	public TPSA_PickObject WeaponCon;
	public int i, j;
	public bool check;
	int WeaponCount;
	public int TestWeaponID;
	bool WeaponCheck, ZoomCheck;
	void Start()
	{
		StaticVariables.reset ();
		StaticVariables.WeaponID = TestWeaponID;
		PlayerShooting = FindObjectOfType<TPSA_PlayerController>();
		PlayerWeapon = FindObjectOfType<TPSA_WeaponController>();
		// Child count of the "Weapon" object minus one; with 5 children this is 4.
		WeaponCount = GameObject.FindWithTag("Weapon").transform.childCount - 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerShooting.WeaponId == 5 && check)
			PlayerWeapon.ActivateScope = true;
		else
			PlayerWeapon.ActivateScope = false;
		// Hides both buttons on every frame while the player is not aimed.
		if(!PlayerShooting.IsAimed)
		{
			FireButton.SetActive(false);
			SniperButton.SetActive(false);
		}
	}
	public void WeaponButton()
	{
		// i only reaches WeaponCount - 2 before wrapping: with WeaponCount 4 it equips
		// HoldWeapon[0], [1] and [2], then resets to 0.
		if (i < WeaponCount - 1)
		{
			HoldWeapon[i].GetComponent<TPSA_PickObject>().setWeaponOn();
			i++;
		}
		if (i >= WeaponCount - 1 )
			i = 0;
		ZoomButton.SetActive (true);
	}

	public void ZoomButtonFunc()
	{
		PlayerShooting.IsHoldingWeapon = true;
		PlayerShooting.IsAimed = !PlayerShooting.IsAimed;
		if (PlayerShooting.IsAimed)
		{
			FireButton.SetActive(true);
			// WeaponID is 1-based, so ID 1 equips HoldWeapon[0].
			HoldWeapon[StaticVariables.WeaponID - 1].GetComponent<TPSA_PickObject>().setWeaponOn();
		}
		if(!PlayerShooting.IsAimed)
		{
			FireButton.SetActive(false);
			SniperButton.SetActive(false);
		}
	}


	public void SniperButtonFunc()
	{
		check = !check;
	}
}
