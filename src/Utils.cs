/*
 * Scales positions, sizes and transforms designed for a 960x640 reference screen to the current
 * Screen size and aspect, and reports network reachability.
 */
using UnityEngine;

public class Utils {
	public  static float getX(float valX) {		
		// Maps a reference x to pixels: 480 on a 1920-wide screen is 50% and gives 960.
		float perX = (valX/960f)*100;
		return (perX/100f)*Screen.width;
	}
	 
	public static float getY(float valY) {
		
		float perY = (valY/640f)*100;
		return (perY/100f)*Screen.height;
	}
	
	public bool isBackKeyPressed() {	
		return Input.GetKeyDown (KeyCode.Escape);
	}
	
	public static float percX(float valX) {
		float perX = (valX/960f)*100;
		return (perX/100f)*Screen.width;
	}
	 
	public static float percY(float valY) {
		
		float perY = (valY/640f)*100;
		return (perY/100f)*Screen.height;
		
		
	}

	public static Vector3 getVector3(Vector3 vect){
		// Multiplies x by 640/960 times width/height; on 1920x1080 that factor is about 1.19.
		vect.x = (vect.x*640f/960f)*Screen.width/Screen.height;
		return vect;
	}

	public static void makeMultiresObject(Transform obj){
		float x_scale = obj.localScale.x;
		float new_x_scale = (x_scale*640f/960f)*Screen.width/Screen.height;

		obj.localScale = new Vector3(new_x_scale,obj.localScale.y,obj.localScale.z);
		float new_x_posn = (obj.localPosition.x*640f/960f)*Screen.width/Screen.height;
		obj.localPosition = new Vector3(new_x_posn,obj.localPosition.y,obj.localPosition.z);
		
	}
	public static float getMultiObjectX(Transform obj){
		float x_scale = obj.localScale.x;
		return (x_scale*640f/960f)*Screen.width/Screen.height;
	}
	
	public static float getMultiObjectY(Transform obj){
		float y_scale = obj.localScale.y;
		// Uses the inverse 960/640 ratio, so the factor is 1.5 times width/height.
		return (y_scale*960f/640f)*Screen.width/Screen.height;
	}

	public static float getMultiObjPosX(float x){
		return (x*640f/960f)*Screen.width/Screen.height;
	}

	public static bool isInternetConnected(){
		// True for local-area or carrier data reachability, false when neither is reported.
		return (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability==NetworkReachability.ReachableViaCarrierDataNetwork);
	}
}
