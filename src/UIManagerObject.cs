using UnityEngine;

/// <summary>
/// On the objective panel. Switching the panel off raises OnObjectiveDisable.
/// </summary>
public class UIManagerObject : MonoBehaviour {
	public static event System.Action OnObjectiveDisable;

	void OnDisable () {
		if (OnObjectiveDisable != null)
			OnObjectiveDisable ();
	}
}
