using UnityEngine;

/// <summary>
/// The menu music; it survives scene loads until a battle or a retry destroys it.
/// </summary>
public class MenuSound : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
