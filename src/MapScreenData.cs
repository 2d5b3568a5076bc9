/*
 * Carries map screen options: the stage to show, and whether to focus on it, mark it as the
 * highest cleared, and show the cleared image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class MapScreenData {
	public int lastClearedStage;
	public bool focusOnLastClearedStage;
	public bool isMaxClearedStage;
	public bool showClearedImage;

	public MapScreenData(int lastClearedStage, bool focusOnLastClearedStage = true, bool isMaxClearedStage = false, bool showClearedImage = false) {
		this.lastClearedStage = lastClearedStage;
		this.focusOnLastClearedStage = focusOnLastClearedStage;
		this.isMaxClearedStage = isMaxClearedStage;
		this.showClearedImage = showClearedImage;
	}

	/// <summary>
	/// Returns stage 1 with focus on and the other two flags off.
	/// </summary>
	public static MapScreenData CreateForInfiniteStage() {
		int stageNo = 1;
		bool focusOnLastClearedStage = true;
		return new MapScreenData (stageNo, focusOnLastClearedStage);
	}
}
