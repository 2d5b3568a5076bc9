/*
 * Adds nothing to SSController; the loading screen runs on base behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : SSController {
	public LoadingScreen() {
	}
}
