using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the player's health bar Image. Each enemy shot takes its share off StaticVariables.PlayerHealth
/// (1.0 when full), and the same share of Constants.playerTotalHealth off the health that level 5
/// watches; the bar shows what is left.
/// </summary>
public class PlayerHealth : MonoBehaviour {

	// A sixteenth is exact in binary, so the health reaches 0 exactly.
	public float ShotDamage = 0.0625f;

	public void PlayerHealthHandle()
	{
		StaticVariables.PlayerHealth -= ShotDamage;
		Constants.PlayerHealth -= ShotDamage * Constants.playerTotalHealth;
		GetComponent<Image>().fillAmount = StaticVariables.PlayerHealth;
		// An empty bar ends the level as the other enemy scripts do.
		if (StaticVariables.PlayerHealth <= 0)
		{
			StaticVariables.GameOver = true;
			FindObjectOfType<TPSA_PlayerController>().Die();
			Application.LoadLevel("ObjectiveFail");
		}
	}
}
