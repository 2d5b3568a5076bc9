/*
 * Waits for a Space key press, then logs the name and texture name of every Sprite Unity has
 * loaded.
 */
using UnityEngine;


public class GetGUID : MonoBehaviour {
	System.Collections.IEnumerator Start() {
		while(!Input.GetKeyDown(KeyCode.Space)) yield return null;
		var allSprites = Resources.FindObjectsOfTypeAll<Sprite>();

		foreach(var sprite in allSprites) {
			Debug.LogFormat("SPRITE {0} {1}", sprite.name,sprite.texture.name);
		}
	}
}
