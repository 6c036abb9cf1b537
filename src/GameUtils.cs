/*
 * Static helpers for finding children by name, random values and tinting tk2d sprites and text
 * under a root object.
 */
using System;
using UnityEngine;

public class GameUtils
{

	/// <summary>
	/// GetComponentsInChildren includes the root and, by default, only active objects. The loop
	/// does not stop at the first match, so the last match wins, and null is returned when nothing
	/// matches.
	/// </summary>
	public static GameObject FindChild (GameObject root,string childName,bool startWith) {
		
		GameObject child = null;
		Transform[] transforms = root.GetComponentsInChildren<Transform>();
		foreach(Transform transform in transforms){
			if(startWith) {
				if(transform.gameObject.name.StartsWith(childName)){
					child = transform.gameObject;

				}
			} else {
				if(transform.gameObject.name.Equals(childName)){
					child = transform.gameObject;
				}
			}
		}
		return child;
	}
	
	public static GameObject FindChild (GameObject root,string childName) {
		return GameUtils.FindChild(root,childName,false);
	}
	
	
	public static bool TimeHasCome (float deltaTime,float thresholdTime){
		return (deltaTime > thresholdTime);
	}
	
	/// <summary>
	/// Returns a value within plus or minus defaultValue/randDenominator; for example, 100 and 4
	/// give a value between 75 and 125.
	/// </summary>
	public static float GetRandValueFair (float defaultValue, float randDenominator) {
		return defaultValue + UnityEngine.Random.Range(-defaultValue/randDenominator,defaultValue/randDenominator);
	}

	//-- Set Color --//


	public static void SetColorFromRoot(GameObject root,Color color) {
		
		Transform[] transforms = root.GetComponentsInChildren<Transform>();
		
		foreach(Transform transform in transforms){
			tk2dBaseSprite sprite = transform.gameObject.GetComponent<tk2dBaseSprite>();
			tk2dTextMesh textMesh = transform.gameObject.GetComponent<tk2dTextMesh>();
			
			if (sprite != null) {
				sprite.color = color;
			} else if (textMesh != null) {
				// Text meshes take only the alpha and keep their own RGB.
				textMesh.color = new Color(textMesh.color.r,textMesh.color.g,textMesh.color.b,color.a);
			}
		}
	}

	public static bool RandBool(){

		// True when the draw exceeds 50, about half the time.
		return UnityEngine.Random.Range(0.0f,100.0f) > 50.0f;
	}
	
}
