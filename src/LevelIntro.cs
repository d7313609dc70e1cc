using UnityEngine;

/// <summary>
/// On each level's object, disabled in the scene. LevelManger enables the current level's one,
/// which then starts that level's objective.
/// </summary>
public class LevelIntro : MonoBehaviour {
	void Start () {
		LevelManger.instance.showStatments ();
	}
}
