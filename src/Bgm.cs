/*
 * Four background music modes, with NONE as the default zero value.
 */
using UnityEngine;

public enum Bgm {
	NONE, SAME, PLAY, CUSTOM
}
