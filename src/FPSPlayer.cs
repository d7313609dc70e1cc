using UnityEngine;

/// <summary>
/// On the player. Die raises OnPlayerDied.
/// </summary>
public class FPSPlayer : MonoBehaviour {
	public static event System.Action OnPlayerDied;

	public void Die () {
		if (OnPlayerDied != null)
			OnPlayerDied ();
	}
}
