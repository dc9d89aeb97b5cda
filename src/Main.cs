using UnityEngine;

/// <summary>
/// Holds the boss's health bar; its x scale is the boss's health.
/// </summary>
public class Main : MonoBehaviour {

	public GameObject Health;
}
