/*
 * Turns presses on a UI element tagged Fire into shared flags: pressing sets
 * StaticVariables.FireCheck and FirstFireCheck, releasing clears only FireCheck.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FireButtonHandle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
		
		public TPSA_PlayerController PlayerShooting;

		// Use this for initialization
		void Start () {
		PlayerShooting = (TPSA_PlayerController)FindObjectOfType (typeof(TPSA_PlayerController));
		
	}

		void Update (){

		}
		 public void OnPointerDown(PointerEventData eventData) {
		if (gameObject.tag == "Fire") {
						StaticVariables.FireCheck = true;
						// FirstFireCheck stays set after release; nothing here clears it.
						StaticVariables.FirstFireCheck = true;
				}
			}

	    public void OnPointerUp(PointerEventData eventData) {	
		if (gameObject.tag == "Fire") {
						StaticVariables.FireCheck = false;
		
				}
	}
}
