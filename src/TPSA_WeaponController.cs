/*
 * Runs the player's weapon system and the level's shooting outcomes. Each frame it syncs the scope
 * overlay, camera zoom, crosshair size and the equipped weapon's ammo-box count with the player
 * controller's aim state and inventory. Selection methods keep the Weapons array,
 * CurrentSelectedWeapon and PController.WeaponId in step, and every selection first clears all
 * weapons. WhileShooting spends one bullet, spawns a shell and a muzzle flash, then fires in one
 * of three modes. Raycast hits on specially tagged objects trigger level-specific kills, ragdolls
 * and StaticVariables counters before the generic damage message goes out.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class TPSA_WeaponController : MonoBehaviour
{

    public Main HealthBar;
    public GameObject ContractKillerAnim;
    public GameObject Solider;
	public GameObject SoliderRagDoll;
	public GameObject ZoomView;
	public GameObject BloodParticals;
	public GameObject FirePartical1;
	public GameObject FirePartical2;
	public GameObject BikerRagDoll;
	public GameObject SoliderRagDoll2;
	public GameObject FirePartical3;
	public GameObject RedImage;
	public GameObject JapanesRagdoll;

    /// <summary>
    /// Only Solider hits change this. It starts at 3 and drops by one per hit; at 0 the soldier
    /// dies and the count resets to 2, so the first soldier takes 3 hits and later ones take 2.
    /// </summary>
    private int ShootCount = 3;	// Variable For Counting The Number of Shoots

    /** PUBLIC VARS **/
    public TPSA_PlayerController PController;                                   // Link for the Player Controller script
    /// <summary>
    /// The index order of this array is the order that next/previous cycling walks through.
    /// </summary>
    public TPSA_WeaponConfig[] Weapons;                                     // Total of weapons (weapon system)
    public Transform WeaponRoot;                                            // Weapon root position (objects that was not instantiated by script in the character hand)
    [HideInInspector] 
    public TPSA_WeaponConfig CurrentSelectedWeapon;                         // Weapon selected | equipped
    public float DistanceToTarget = 800f;                                   // Distance to see what the character is aiming
    public float MinimumDistanceToAim = 3.2f;                               // Minimum distance to raise the weapon
    public bool ReachMinimumDistance;
    public LayerMask ValidLayers;
    public bool ActivateScope;
    public bool DrawCrosshair = true;
    public float CrosshairSmoothTime = 0.04f;
    public float crosshairMaxSize = 120f;
    public float crosshairMinSize = 80f;
    public Texture Crosshair;
    public Texture ScopeTexture;

    /** HIDDEN VARS **/
    [HideInInspector]
    public float crosshairAnimSpeed;
    /// <summary>
    /// The crosshair's current on-screen size in pixels. It shrinks toward crosshairMinSize while
    /// aiming and grows toward crosshairMaxSize while shooting.
    /// </summary>
    public float crosshairCurretSize;
    private GameObject go;
    /// <summary>
    /// This one cooldown time is shared by the dry-fire click and the random hit FX sound, so
    /// either one can hold back the other for up to a second.
    /// </summary>
    private float lastTimePlayedFX;
    private float lastTimePlayedHit;   
    private RaycastHit currentRaycastHit;  
    /// <summary>
    /// Captured once in Start and used to undo the scope zoom. If PCamera was null in Start, this
    /// stays 0.
    /// </summary>
    private float fieldOfViewOriginal;
    /// <summary>
    /// A cached bullet-box inventory entry for the current weapon. Update refreshes it, and
    /// UseBulletBox depends on that refresh having run.
    /// </summary>
    private TPSA_InventoryItem inventoryItem;    
    /// <summary>
    /// Holds only the most recent physics projectile, so FixedUpdate keeps pushing just that one.
    /// </summary>
    private GameObject physicsObjects;

    /** START **/
    void Start()
    {
        ContractKillerAnim = GameObject.FindWithTag("Contractkiller");
        HealthBar = FindObjectOfType<Main>();
        Solider = GameObject.FindWithTag("Solider");
		// Reads the field of view before any scope zoom is applied, so the value saved is the
		// unzoomed one.
		if (PController.PCamera != null)
        {
			fieldOfViewOriginal = PController.PCamera.MCamera.GetComponent<Camera>().fieldOfView;
        }

        // Starts with empty hands. This clears every IsSelected flag and sets PController.WeaponId
        // to 0.
        DeactivateAllWeapons();
    }

    /** UPDATES **/
    void LateUpdate()
    {
		if (PController == null) { return; }
        // The 800 passed here is the ray length and also the distance reported when nothing is
        // hit.
        CalculateDistance(800);
    }

	IEnumerator waitJapanes()
	{
		// WaitForSeconds uses scaled time. With the 0.1 time scale set before this starts, the 2
		// seconds take about 20 real seconds.
		yield return new WaitForSeconds(2);
		StaticVariables.LevelCompCount = StaticVariables.LevelCompCount + 1;
		Time.timeScale = 1;
	}
    void Update()
    {

        // These tagged objects are looked up again every frame, because levels can swap or untag
        // them. The Solider reference is used later in RaycastFire.
        ContractKillerAnim = GameObject.FindWithTag("Contractkiller");
        Solider = GameObject.FindWithTag("Solider");

        // The zoom overlay appears only when all of these hold: scope on, a weapon equipped, the
        // weapon allows a scope and has one, and the player is aiming (DrawCrosshair is set from
        // IsAimed below, one frame later).
        if (ActivateScope && CurrentSelectedWeapon != null && CurrentSelectedWeapon.UseScope && CurrentSelectedWeapon.Scope != null && DrawCrosshair)
        {
            ZoomView.SetActive(true);
        }
        else
        {
            ZoomView.SetActive(false);
        }

        if (PController.IsAimed)
        {
            DrawCrosshair = true;
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMinSize, ref crosshairAnimSpeed, CrosshairSmoothTime);
            if (ActivateScope)
            {
               // Scoped aiming forces a field of view of 8 degrees. Leaving the scope or the aim
               // restores fieldOfViewOriginal.
               PController.PCamera.CameraObject.fieldOfView = 8f; // Changes the view of the Weapon
            }
            else
            {
                if (PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
                {
                    PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal; // Resets the original playercam
                }
            }
        }
        else
        {
            if (PController.PCamera != null)
            {
                if (PController.PCamera.CameraObject.fieldOfView != fieldOfViewOriginal)
                {
                    PController.PCamera.CameraObject.fieldOfView = fieldOfViewOriginal;
                }
            }            
            DrawCrosshair = false;
        }
        if (CurrentSelectedWeapon != null)
        {
            // The inventory is searched again only when the cache is empty or belongs to another
            // weapon id, not on every frame.
            if (inventoryItem == null || inventoryItem.Id != CurrentSelectedWeapon.WeaponId)
            {
                inventoryItem = PController.PInventory.GetIInventoryItemByType(TPSA_Object.Type.BulletBox, CurrentSelectedWeapon.WeaponId);
            }
            if (inventoryItem != null)
            {
                // BulletBoxCount mirrors the inventory quantity every frame. With no matching box
                // it drops to 0.
                CurrentSelectedWeapon.BulletBoxCount = inventoryItem.Qtd;
            }
            else
            {
                CurrentSelectedWeapon.BulletBoxCount = 0;
            }            
        }               
    }

    /** FIXED UPDATES **/
    void FixedUpdate()
    {
        // Pushes the last PhysicsFire projectile on every physics step while it stays active. The
        // force is Power plus a random int from 1 to 49, along the spawn point's forward.
        if (physicsObjects != null && physicsObjects.activeSelf)
        {
            TPSA_PhysicsFireObject pfo = physicsObjects.GetComponent<TPSA_PhysicsFireObject>();            
            if (pfo == null || CurrentSelectedWeapon == null) { return; }
            if (CurrentSelectedWeapon.PhysicsFireObjectPosition != null)
            {
                pfo.SelfRigidBody.AddForce(CurrentSelectedWeapon.PhysicsFireObjectPosition.forward * (CurrentSelectedWeapon.Power + UnityEngine.Random.Range(1, 50)));
            }
        }
    }

    /** ZOOM TARGET **/
    void ZoomViewFunc()
    {
    }

    /** ONGUI **/
    void OnGUI()
    {
        // Nothing is drawn unless the player is aiming, since DrawCrosshair follows IsAimed.
        if (Crosshair == null || !DrawCrosshair) { return; }
        Color originalGUIColor = GUI.color;
        GUI.depth = 0;
        // When the game is paused or time has not started, the crosshair is skipped.
        if (Time.time != 0 && Time.timeScale != 0 && DrawCrosshair)
        {
            if (!ActivateScope)
            {
                // A crosshair set on the weapon replaces the default one.
                Texture crosshair = Crosshair;
                if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.Crosshair != null)
                {
                    crosshair = CurrentSelectedWeapon.Crosshair;
                }
                GUI.color = new Color(GUI.color.r, GUI.color.b, GUI.color.g, 0.5f);
                // The crosshair is centred on screen. At 1920x1080 with a size of 80, the
                // rectangle is (920, 500, 80, 80).
                GUI.DrawTexture(new Rect(Screen.width / 2 - (crosshairCurretSize * .5f), Screen.height / 2 - (crosshairCurretSize * .5f), crosshairCurretSize, crosshairCurretSize), crosshair, ScaleMode.ScaleToFit, true, 0);
            }
            GUI.color = originalGUIColor;
        }
    }

    /** PUBLIC FUNCOES **/
    // Next weapon
    public void SelectNextWeapon()
    {
        // With no owned weapon at all, cycling just leaves the hands empty.
        if (HasAnyWeapon())
        {
            WeaponsForward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }

    // Previous weapon
    public void SelectPrevWeapon()
    {
        if (HasAnyWeapon())
        {
            WeaponsBackward();
        }
        else
        {
            DeactivateAllWeapons();
        }
    }

    // FOWRWARD TO NEXT WEAPON
    private void WeaponsForward()
    {
        // Cycling moves through the owned weapons and then to empty hands before it wraps. For
        // example, with weapons owned at 0 and 2 and index 2 selected, next gives index 3, past
        // the end, so the hands go empty; the call after that picks index 0.
        if (HasWeaponSelected())
        {
            int totalWeapons = Weapons.Length;
            int currentWeapon = GetCurrentWeaponIndex();
            // Weapons the player does not own are skipped by the scan below.
            int nextWeaponIndex = (currentWeapon + 1);
            DeactivateSelectedWeapon();
            if (nextWeaponIndex > (totalWeapons - 1))
            {
                DeactivateAllWeapons();
            }
            else
            {
                bool noMoreWeapons = false;
                for (int i = nextWeaponIndex; i < totalWeapons; i++)
                {
                    if (Weapons[i].HasWeapon)
                    {
                        noMoreWeapons = true;
                        SelectWeaponByIndex(i);
                        return;
                    }
                }

                // This is reached only when no owned weapon lies after the current one. The flag
                // is always false at this point, because a match returns early.
                if (!noMoreWeapons)
                {
                    DeactivateAllWeapons();
                }
            }
        }
        else
        {
            // From empty hands this picks the first owned weapon.
            for (int i = 0; i < Weapons.Length; i++)
            {
                if (Weapons[i].HasWeapon)
                {
                    SelectWeaponByIndex(i);
                    return;
                }
            }
        }
    }

    // Selects the previous weapon | weapons list
    private void WeaponsBackward()
    {
        if (HasWeaponSelected())
        {
            int currentWeapon = GetCurrentWeaponIndex();
            // This mirrors WeaponsForward: stepping back past index 0, or finding no owned weapon
            // below, leaves the hands empty.
            int prevWeaponIndex = (currentWeapon - 1);
            DeactivateSelectedWeapon();
            if (prevWeaponIndex >= 0)
            {
                bool noMoreWeapons = false;
                for (int i = prevWeaponIndex; i >= 0; i--)
                {
                    if (Weapons[i].HasWeapon)
                    {
                        noMoreWeapons = true;
                        SelectWeaponByIndex(i);
                        return;
                    }
                }

                if (!noMoreWeapons)
                {
                    DeactivateAllWeapons();
                }
            }
            else
            {
                DeactivateAllWeapons();
            }
        }
        else
        {
            // From empty hands, cycling backward picks the last owned weapon.
            for (int i = Weapons.Length - 1; i >= 0; i--)
            {
                if (Weapons[i].HasWeapon)
                {
                    SelectWeaponByIndex(i);
                    return;
                }
            }
        }
    }

    // Select weapon
    public void SelectWeaponByIndex(int weaponIndex)
    {
        // A bounds check is not done here, so weaponIndex must be a valid index into Weapons.
        if (HowManyWeaponsPlayerHas() == 0)
        {
            return;
        }
        if (Weapons[weaponIndex] != null && Weapons[weaponIndex].HasWeapon)
        {
            // Selection goes by WeaponId, so if two configs share an id, SelectWeapon may equip
            // one that differs from this index.
            SelectWeapon(Weapons[weaponIndex].WeaponId);
        }
    }

    // Select a Weapon by the WeaponID
    public void SelectWeapon(int weaponId)
    {
        if (HowManyWeaponsPlayerHas() == 0)
        {
            return;
        }
        // Clearing first means CurrentSelectedWeapon is null and WeaponId is 0 until a matching id
        // is found. An unknown id therefore leaves the hands empty.
        DeactivateAllWeapons();
        for (int i = 0, length = Weapons.Length; i < length; i++)
        {
            if (Weapons[i].WeaponId == weaponId)
            {
                // HasWeapon is not checked here. PickUpWeapon relies on this and sets HasWeapon
                // before calling.
                Weapons[i].IsSelected = true;
                CurrentSelectedWeapon = Weapons[i];
                PController.WeaponId = Weapons[i].WeaponId;
                // The left-hand IK target and the right-hand rotation offset come from the chosen
                // weapon, so the arms fit its grip.
                PController.IKArmSolverLeft.Target = Weapons[i].LeftHandIK;
                PController.AimController.RightHandRotationAdjust = Weapons[i].RightHandRotationAdjust;
                // This is called inside the loop after IsSelected is set, because
                // ActivateSelectedWeapon needs that flag.
                ActivateSelectedWeapon();
            }
            else
            {
                Weapons[i].IsSelected = false;
            }
        }
    }

    // Pick a weapon by WeaponId
    public TPSA_WeaponConfig GetWeaponById(int id)
    {
        for (int i = 0, length = Weapons.Length; i < length; i++)
        {
            if (Weapons[i].WeaponId == id)
            {
                return Weapons[i];
            }
        }
        return null;
    }

    // Get the actual weapon index
    public int GetCurrentWeaponIndex()
    {
        // When no weapon is selected this returns 0, which callers cannot tell apart from index 0.
        // If several are flagged, the last one wins.
        int r = 0;
        for (int i = 0, length = Weapons.Length; i < length; i++)
        {
            if (Weapons[i].HasWeapon && Weapons[i].IsSelected)
            {
                r = i;
            }
        }
        return r;
    }

    // Return if player has weapons
    public bool HasAnyWeapon()
    {
        bool has = false;
        if (HowManyWeaponsPlayerHas() > 0)
        {
            has = true;
        }
        return has;
    }

    // Return if player has a weapon by WeaponId
    public bool HasWeaponId(int id)
    {
        for (int i = 0, length = Weapons.Length; i < length; i++)
        {
            if (Weapons[i].WeaponId == id && Weapons[i].HasWeapon)
            {
                return true;
            }
        }
        return false;
    }

    // Return if the gun needs to be reload
    public bool HasWeaponIdAndNeedsToReload(int id)
    {
        for (int i = 0, length = Weapons.Length; i < length; i++)
        {
            // This is true only when the weapon is owned and its magazine is below MaxBullets, for
            // example 12 of 30.
            if (Weapons[i].WeaponId == id && Weapons[i].HasWeapon && Weapons[i].BulletsLeft < Weapons[i].MaxBullets)
            {
                return true;
            }
        }

        return false;
    }

    // How many weapons the player has
    public int HowManyWeaponsPlayerHas()
    {
        int total = 0;
        int count = Weapons.Length;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (Weapons[i].HasWeapon)
                {
                    total++;
                }
            }
        }

        return total;
    }

    // Show the selected weapon
    public void ActivateSelectedWeapon()
    {
        // This shows WeaponGM, while DeactivateAllWeapons hides the Weapon transform's object.
        // Both show/hide paths act only on the selected config.
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected && !CurrentSelectedWeapon.WeaponGM.activeSelf)
        {   
            CurrentSelectedWeapon.WeaponGM.SetActive(true);
        }
    }

    // Hide the weapon selected
    public void DeactivateSelectedWeapon()
    {
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected && CurrentSelectedWeapon.WeaponGM.activeSelf)
        {
            CurrentSelectedWeapon.WeaponGM.SetActive(false);
        }
    }

    // Hide all weapons
    public void DeactivateAllWeapons()
    {
        for (int i = 0; i < Weapons.Length; i++)
        {
            // Null configs and configs without a weapon transform are skipped without error.
            if (Weapons[i] == null) { continue; }
            if (Weapons[i].Weapon == null) { continue; }
            Weapons[i].IsSelected = false;
            Weapons[i].Weapon.gameObject.SetActive(false);
        }
        CurrentSelectedWeapon = null;
        // A WeaponId of 0 tells the player controller that the hands are empty.
        PController.WeaponId = 0;
    }

    // Return if the player has the weapon selected
    public bool HasWeaponSelected()
    {
        if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.IsSelected)
        {
            return true;
        }
        return false;
    }

    // Create the muzzle flash | Muzzle | FX
    private void createMuzzleFlash()
    {
        if (CurrentSelectedWeapon.MuzzleFlashPosition == null || CurrentSelectedWeapon.MuzzleFlash == null) { return; }
        // Each shot turns the muzzle point by a random roll about its local Z, and the turn adds
        // up, so flashes look different from shot to shot.
        CurrentSelectedWeapon.MuzzleFlashPosition.localRotation *= Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
        Quaternion rot = CurrentSelectedWeapon.MuzzleFlashPosition.rotation;
        Vector3 pos = CurrentSelectedWeapon.MuzzleFlashPosition.position;
        GameObject flash = (GameObject)Instantiate(CurrentSelectedWeapon.MuzzleFlash, pos, rot);
        // The flash is parented to the muzzle so it moves with the weapon while it plays.
        TPSA_Utils.SetParentToObject(flash, CurrentSelectedWeapon.MuzzleFlashPosition);
    }

    // Create the capsule | FX | weapon object
    private void createCapsule()
    {
        if (CurrentSelectedWeapon.Capsule == null) { return; }
        // The shell spawns 0.2 units above the weapon with a random rotation.
        GameObject capsule = (GameObject)Instantiate(CurrentSelectedWeapon.Capsule, CurrentSelectedWeapon.Weapon.position + new Vector3(0, 0.2f, 0), UnityEngine.Random.rotation);
        if (CurrentSelectedWeapon.CapsulePosition == null)
        {
            // With no CapsulePosition, the shell is thrown along the weapon's right axis. The
            // force is CapsuleForce plus a random int from 1 to 49.
            capsule.GetComponent<Rigidbody>().AddForce(CurrentSelectedWeapon.Weapon.right * (CurrentSelectedWeapon.CapsuleForce + UnityEngine.Random.Range(1, 50)));
        }
        else
        {
            capsule.GetComponent<Rigidbody>().AddForce(CurrentSelectedWeapon.CapsulePosition.right * (CurrentSelectedWeapon.CapsuleForce + UnityEngine.Random.Range(1, 50)));
        }
    }

    private void createBulletMark(RaycastHit hit)
    {
    }

    // WHILE SHOOTING
    public void WhileShooting()
    {		

        // Each call fires one shot and spends one bullet. Holding fire, the caller's call rate
        // sets the fire rate.
        if (CurrentSelectedWeapon.BulletsLeft > 0)
        {
            // Each shot moves the crosshair toward its maximum size, and aiming in Update pulls it
            // back to the minimum.
            crosshairCurretSize = Mathf.SmoothDamp(crosshairCurretSize, crosshairMaxSize, ref crosshairAnimSpeed, CrosshairSmoothTime);
            if (CurrentSelectedWeapon.ShootSound != null)
            {
                TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.ShootSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1);
            }
            CurrentSelectedWeapon.BulletsLeft--;
            createCapsule();
            createMuzzleFlash();

            if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Raycast)
            {
                RaycastFire();
            }
            else if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Physics)
            {
                PhysicsFire();
            }
            else if (CurrentSelectedWeapon.FireType == TPSA_FireType.Type.Trajectory)
            {
                TrajectoryFire();
            }      
        }
        else if (lastTimePlayedFX < Time.time)
        {
			// While the magazine is empty, the dry-fire click plays at most once per second,
			// however often this is called.
			lastTimePlayedFX = Time.time + 1;
			if (CurrentSelectedWeapon.NoBulletsSound != null) 
			{
				TPSA_Utils.PlaySoundAtPosition(CurrentSelectedWeapon.NoBulletsSound, CurrentSelectedWeapon.MuzzleFlashPosition.transform.position, 0.5f, CurrentSelectedWeapon.MuzzleFlashPosition, 1);
			}
		}
	}

    // WHILE RELOADING
    public void WhileReloading()
    {
        // Reloading here is instant. One call refills the magazine from one bullet box.
        UseBulletBox(); // Reload the weapon
    }

    // RELOAD THE WEAPON SELECTED
    public void UseBulletBox()
    {
        // This depends on Update having cached the current weapon's box, so the first frame after
        // switching weapons can be a no-op.
        if (inventoryItem == null || inventoryItem.Id != CurrentSelectedWeapon.WeaponId) { return; }        
        if (inventoryItem.Qtd <= 0) { return; }
        // A single bullet box is used per reload, whatever the magazine held.
        PController.PInventory.UseItem(inventoryItem.Name, inventoryItem.Id, TPSA_Object.Type.BulletBox, -1);        
        // Bullets still in the magazine are not added on top; the magazine is simply set to full.
        // With 5 of 30 left, the result is 30.
        CurrentSelectedWeapon.BulletsLeft = CurrentSelectedWeapon.MaxBullets; // Adds the bullet remaining to the weapon selected
    }

    // Reload specifc weapon loop
    public bool UseBulletBox(int WeaponId)
    {
        // This refills an owned weapon without using any inventory item. It returns false if the
        // id is unknown or the weapon is not owned.
        for (int i = 0, length = Weapons.Length; i < length; i++)
        {
            if (Weapons[i].WeaponId == WeaponId && Weapons[i].HasWeapon)
            {
                Weapons[i].BulletsLeft = Weapons[i].MaxBullets;
                return true;
            }
        }
        return false;
    }

    // PICKUP A NEW WEAPON
    public TPSA_WeaponConfig PickUpWeapon(int weaponId)
    {
        foreach (TPSA_WeaponConfig wp in Weapons)
        {
            if (wp.WeaponId == weaponId)
            {
                // HasWeapon must be set before SelectWeapon, because that method returns early
                // when HowManyWeaponsPlayerHas is 0.
                wp.IsSelected = true;
                wp.HasWeapon = true;
                SelectWeapon(weaponId);
                return wp;
            }
        }
        return null;
    }

    // SELECT WEAPON BY TYPE
    public TPSA_WeaponConfig SelectWeaponByType(TPSA_BulletType.Type tp)
    {
        // This only looks up a config. It ignores HasWeapon and changes no selection state, and
        // the first config with the bullet type wins.
        foreach (TPSA_WeaponConfig wp in Weapons)
        {
            if (wp.BulletType == tp)
            {
                return wp;
            }
        }
        return null;
    }

    // Calculate the distance between the aiming target
    private void CalculateDistance(float _range)
    {
        // The distance is updated only while aiming with a weapon that has a muzzle point.
        // Otherwise ReachMinimumDistance keeps its last value.
        if (!PController.IsAimed || CurrentSelectedWeapon == null || CurrentSelectedWeapon.MuzzleFlashPosition == null) { return; }
        RaycastHit hit;
        // This aims through the exact screen centre of Camera.main, with no spread, unlike the
        // shot rays.
        Ray shootRay = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        bool foundTarget = false;
        if (Physics.Raycast(shootRay, out hit, _range, ValidLayers))
        {
            // Only hits on tagged colliders count. An Untagged hit leaves DistanceToTarget
            // unchanged and clears ReachMinimumDistance.
            if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged")
            {
                currentRaycastHit = hit;
                foundTarget = true;
                // The distance is measured from the character's position, not from the camera, so
                // a nearby wall counts even when the camera is further back.
                DistanceToTarget = Vector3.Distance(hit.point, PController.AimController.Character.position);
            }
        }
        else
        {
            foundTarget = false;
            DistanceToTarget = _range;
        }
        // Example: a tagged target 2.5 units from the character is under the 3.2 threshold, so
        // ReachMinimumDistance becomes true. At 4 units it is false.
        if ((DistanceToTarget > 0) && (DistanceToTarget < MinimumDistanceToAim) && foundTarget)
        {
            ReachMinimumDistance = true;
        }
        else
        {
            ReachMinimumDistance = false;
        }
    }

    // Create the particle
    private GameObject InstantiateParticle(RaycastHit hit, GameObject particle)
    {
        // The particle's up axis is turned to match the surface normal, so impact effects face out
        // of the surface.
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
        Vector3 pos = hit.point;
        GameObject go = (GameObject)Instantiate(particle, pos, rot);
        // Parenting to the hit object makes the effect follow a moving target.
        go.transform.parent = hit.transform;
        return go;
    }

    // Melle attack
    public void MeleeAttack(GameObject gm, RaycastHit hit)
    {
        TPSA_Damage damage = new TPSA_Damage();
        damage.hit = hit;
        damage.collider = gm.GetComponent<Collider>();
        // A melee hit has no shot ray, so receivers get a default Ray. Damage and Power still come
        // from the equipped weapon.
        damage.ray = new Ray();
        damage.Damage = CurrentSelectedWeapon.Damage;
        damage.Power = CurrentSelectedWeapon.Power;
        // SendMessageUpwards reaches ReceiveDamage on the collider's object and its parents. The
        // option means no error if nothing handles it.
        gm.GetComponent<Collider>().SendMessageUpwards("ReceiveDamage", damage, SendMessageOptions.DontRequireReceiver);
        // The hit effect is picked by the collider's tag, the same way the ranged shots pick it.
        GameObject particle = TPSA_HitParticle.Instance.SelectHitParticle(gm.GetComponent<Collider>().tag);
        if (particle != null)
        {
            InstantiateParticle(hit, particle);
        }
    }

    // Raycast Fire Type
    private void RaycastFire()
    {
        // A weapon that is only equipped but no longer flagged selected cannot fire rays.
        if (!HasWeaponSelected()) { return; }
        // Bullet Per Shot
        for (int i = 0; i < CurrentSelectedWeapon.BulletPerShot; i++)
        {
            // Each pellet gets its own spread in viewport units. With Accuracy 0.02, the aim point
            // falls between 0.48 and 0.52 on each axis around the centre.
            Ray shootRay = PController.PCamera.CameraObject.ViewportPointToRay(new Vector3(0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0));
            RaycastHit hit;
            if (Physics.Raycast(shootRay, out hit, CurrentSelectedWeapon.ShootRange))
            {
                // pushDir points from the hit back toward the muzzle. Negating it when the force
                // is applied pushes the body away from the shooter.
                Vector3 pushDir = -(hit.point - CurrentSelectedWeapon.MuzzleFlashPosition.position).normalized;
                if (hit.rigidbody)
                {
                    hit.rigidbody.AddForceAtPosition(-CurrentSelectedWeapon.Power * pushDir, hit.point);
                }

				// A Robber hit dies at once through its parent's EnemyScript.
				if (hit.collider.gameObject.tag == "Robber")
				{
					Instantiate(BloodParticals, hit.transform.position, hit.transform.rotation);
					hit.collider.gameObject.GetComponentInParent<EnemyScript>().EnemyDeath();
				}
				// A Head hit stops the agent and hides the object. On level 5 it also loads the
				// ObjectiveFail scene.
				if (hit.collider.gameObject.tag == "Head") {
					Instantiate(BloodParticals, hit.transform.position, hit.transform.rotation);
					hit.collider.gameObject.GetComponent<NavMeshAgent>().speed = 0;
					hit.collider.gameObject.GetComponent<NavMeshAgent>().acceleration = 0;
					hit.collider.gameObject.SetActive(false);
					hit.collider.gameObject.animation.Play("Idle_Combat_Neck");
					if(StaticVariables.LevelCount == 5)
					{
						Application.LoadLevel("ObjectiveFail");
					}
				}
				if (hit.collider.gameObject.tag == "JapanesGuy") {
					Instantiate(BloodParticals, hit.transform.position, hit.transform.rotation);
					// Each hit removes 0.9 from the health bar's X scale. Starting from 1, one hit
					// leaves 0.1 and a second leaves -0.8, which triggers the kill below.
					HealthBar.Health.transform.localScale = new Vector3(HealthBar.Health.transform.localScale.x - 0.9f,
					                                                    HealthBar.Health.transform.localScale.y,
					                                                    HealthBar.Health.transform.localScale.z);
					hit.collider.gameObject.animation.Play("Run");
					if(HealthBar.Health.transform.localScale.x <= 0)
					{
						// Untagging stops later rays from matching this target again. It also
						// skips the generic damage block further down for this hit.
						hit.collider.gameObject.tag = "Untagged";
						hit.collider.gameObject.SetActive(false);
						gameObject.GetComponent<TPSA_PlayerController>().IsAimed = false;
						// This slows time for the kill moment. The waitJapanes coroutine counts
						// the level as complete and restores normal speed afterwards.
						Time.timeScale = 0.1f;
						Instantiate(JapanesRagdoll, hit.transform.position, hit.transform.rotation);
						StartCoroutine(waitJapanes());
					}
				}

				if (hit.collider.gameObject.tag == "Solider") {
					
					print ("Inside SoldierShooting");
					print ("Level" + StaticVariables.LevelCount);
					Instantiate(BloodParticals, hit.transform.position, hit.transform.rotation);
					// Only level 4 stops the crouch-fire animation on Solider's second child.
					ShootCount = ShootCount - 1;
					RedImage.SetActive(false);
					if(StaticVariables.LevelCount == 4)
					{
						Solider.transform.GetChild(1).animation.Stop("idleCrouch with single fire");
					}
					if(ShootCount == 0){
						// Level 9 also disables the Solider agent and drops the alternate ragdoll.
						// Only levels 4 and 9 count a soldier kill toward LevelCompCount.
						hit.collider.gameObject.SetActive(false);
						hit.collider.gameObject.GetComponent<BoxCollider>().enabled = false;
						if(StaticVariables.LevelCount == 9)
						{
							Solider.GetComponent<NavMeshAgent>().enabled = false;
							Instantiate(SoliderRagDoll2, hit.collider.transform.position, hit.transform.rotation);
						}
						hit.collider.gameObject.tag = "Untagged";
						StaticVariables.Check = false;
						if(StaticVariables.LevelCount == 4 || StaticVariables.LevelCount == 9)
						{
							StaticVariables.LevelCompCount = StaticVariables.LevelCompCount + 1;
						}
						if(StaticVariables.LevelCount != 4)
						{
							// Both branches end with ShootCount at 2, so every soldier after the
							// first needs two hits.
							ShootCount = 2;
						}
					if(StaticVariables.LevelCount == 4)
					{
							ShootCount = 2;
					 }
					}	
				}

				if(hit.collider.gameObject.tag == "Bike1")
				{
					// These three bike branches differ only in their fire particle and the order
					// of steps. Each one expects the bike to have at least three children, with a
					// Rigidbody on child 1.
					GameObject.Find("Script").GetComponent<WeaponScript>().check = false;
					FirePartical1.SetActive(true);
					hit.collider.gameObject.transform.GetChild(1).DetachChildren();
					hit.collider.gameObject.transform.GetChild(2).gameObject.SetActive(false);
					hit.collider.gameObject.transform.GetChild(0).gameObject.SetActive(false);
					hit.collider.gameObject.GetComponent<NavMeshAgent>().enabled = false;
					hit.collider.gameObject.transform.GetChild(1).GetComponent<Rigidbody>().isKinematic = false;
					// The bike is tipped 80 degrees about Z as a crash pose, after its agent has
					// been turned off.
					hit.collider.gameObject.transform.Rotate(new Vector3(0,0,-80));
					Instantiate(BikerRagDoll, hit.transform.position, hit.transform.rotation);
					StaticVariables.LevelCompCount = StaticVariables.LevelCompCount + 1;
					// Untagging keeps a second hit on the same bike from adding to LevelCompCount
					// again.
					hit.collider.gameObject.tag = "Untagged";
				}

				if(hit.collider.gameObject.tag == "Bike2")
				{
					GameObject.Find("Script").GetComponent<WeaponScript>().check = false;
					FirePartical2.SetActive(true);
					Instantiate(BikerRagDoll, hit.transform.position, hit.transform.rotation);
					hit.collider.gameObject.transform.GetChild(1).DetachChildren();
					hit.collider.gameObject.transform.GetChild(0).gameObject.SetActive(false);
					hit.collider.gameObject.transform.GetChild(2).gameObject.SetActive(false);
					hit.collider.gameObject.GetComponent<NavMeshAgent>().enabled = false;
					hit.collider.gameObject.transform.GetChild(1).GetComponent<Rigidbody>().isKinematic = false;
					hit.collider.gameObject.transform.Rotate(new Vector3(0,0,-80));
					StaticVariables.LevelCompCount = StaticVariables.LevelCompCount + 1;
					hit.collider.gameObject.tag = "Untagged";
				}

				if(hit.collider.gameObject.tag == "Bike3")
				{
					GameObject.Find("Script").GetComponent<WeaponScript>().check = false;
					FirePartical3.SetActive(true);
					hit.collider.gameObject.transform.GetChild(1).DetachChildren();
					Instantiate(BikerRagDoll, hit.transform.position, hit.transform.rotation);
					hit.collider.gameObject.transform.GetChild(2).gameObject.SetActive(false);
					hit.collider.gameObject.transform.GetChild(0).gameObject.SetActive(false);
					hit.collider.gameObject.GetComponent<NavMeshAgent>().enabled = false;
					hit.collider.gameObject.transform.GetChild(1).GetComponent<Rigidbody>().isKinematic = false;
					hit.collider.gameObject.transform.Rotate(new Vector3(0,0,-80));
					hit.collider.gameObject.tag = "Untagged";
					StaticVariables.LevelCompCount = StaticVariables.LevelCompCount + 1;
				}

                // The generic effects and damage run for any collider still tagged. Targets just
                // untagged above are left out.
                if (hit.collider != null && hit.collider.tag != null && hit.collider.tag != string.Empty && hit.collider.tag != "Untagged")
                {
                    // An int from 0 to 5 is drawn, and the extra FX sound plays on 0 or 3, about
                    // one shot in three, limited by the shared one-second cooldown.
                    int i1 = UnityEngine.Random.Range(0, 6);
                    if (i1 == 0 || i1 == 3 || i1 == 6)
                    {
                        if (lastTimePlayedFX < Time.time)
                        {
                            lastTimePlayedFX = Time.time + 1;
                            TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectRandomFxAudio(), hit.point, 1f, hit.transform, 1f);
                        }

                    }
                    GameObject particle = TPSA_HitParticle.Instance.SelectHitParticle(hit.collider.tag);
                    if (particle != null)
                    {
                        InstantiateParticle(hit, particle);
                    }

                    // Impact sounds are limited to one every 0.3 seconds so fast fire and
                    // multi-pellet shots do not stack them.
                    if (lastTimePlayedHit < Time.time)
                    {
                        lastTimePlayedHit = Time.time + 0.3f;
                        TPSA_Utils.PlaySoundAtPosition(TPSA_Sounds.Instance.SelectHitAudio(hit.collider.tag), hit.point, 1f, hit.transform, 1.6f);
                    }

                    TPSA_Damage damage = new TPSA_Damage();
                    damage.hit = hit;
                    damage.collider = hit.collider;
                    damage.ray = shootRay;
                    damage.Damage = CurrentSelectedWeapon.Damage;
                    damage.Power = CurrentSelectedWeapon.Power;
                    // The full ray and hit go with the damage, so receivers can use the impact
                    // point and direction.
                    hit.collider.SendMessageUpwards("ReceiveDamage", damage, SendMessageOptions.DontRequireReceiver);

                    particle = null;
                }
            }
        }
    }

    // Physics Fire Type
    private void PhysicsFire()
    {
        // The projectile is launched only when both a prefab and a spawn point are configured.
        // Otherwise the bullet is spent with no effect.
        if (CurrentSelectedWeapon.PhysicsFireObject != null && CurrentSelectedWeapon.PhysicsFireObjectPosition != null)
        {
            TPSA_Damage damage = new TPSA_Damage();
            damage.hit = new RaycastHit();
            damage.collider = null;
            damage.ray = new Ray();
            damage.Damage = CurrentSelectedWeapon.Damage;
            damage.Power = CurrentSelectedWeapon.Power;
            RaycastHit hit;
            Ray shootRay = PController.PCamera.CameraObject.ViewportPointToRay(new Vector3(0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0.5f + UnityEngine.Random.Range(-CurrentSelectedWeapon.Accuracy, CurrentSelectedWeapon.Accuracy), 0));
            bool raycastHit = Physics.Raycast(shootRay, out hit, CurrentSelectedWeapon.ShootRange);
            GameObject go = (GameObject)Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);
            TPSA_PhysicsFireObject pfo = go.GetComponent<TPSA_PhysicsFireObject>();
            // The damage info is built without a hit or collider, so the projectile has to work
            // out what it struck.
            pfo.DamageInformation = damage;
            Rigidbody rg = go.GetComponent<Rigidbody>();
            // Spawned projectiles are made dynamic and solid so they collide physically. The
            // pushing itself happens in FixedUpdate.
            rg.isKinematic = false;
            rg.GetComponent<Collider>().isTrigger = false;
            // Only the newest projectile is tracked, and an earlier one stops getting the
            // FixedUpdate push.
            physicsObjects = go;
        }
    }

    // Trajectory Fire Type
    private void TrajectoryFire()
    {
        TPSA_Damage damage = new TPSA_Damage();
        damage.hit = new RaycastHit();
        damage.collider = null;
        damage.ray = new Ray();
        damage.Damage = CurrentSelectedWeapon.Damage;
        damage.Power = CurrentSelectedWeapon.Power;
        // Unlike PhysicsFire, this does not check for a null prefab or spawn point before using
        // them.
        GameObject go = (GameObject)Instantiate(CurrentSelectedWeapon.PhysicsFireObject, CurrentSelectedWeapon.PhysicsFireObjectPosition.position, CurrentSelectedWeapon.PhysicsFireObjectPosition.rotation);
        TPSA_PhysicsFireObject pfo = go.GetComponent<TPSA_PhysicsFireObject>();
        pfo.DamageInformation = damage;
        Rigidbody rg = go.GetComponent<Rigidbody>();
        rg.isKinematic = false;
        rg.GetComponent<Collider>().isTrigger = false;
        // The velocity is cleared first so the impulse alone sets the launch. With Impulse mode
        // the speed change equals the impulse divided by mass.
        rg.velocity = Vector3.zero;
        // This projectile is not stored in physicsObjects, so after launch it flies on gravity and
        // physics alone.
        rg.AddForce(PController.GetStartingVelocity(), ForceMode.Impulse);
    }
}
