using UnityEngine;

/// <summary>
/// The game's ad manager: the startup scene makes it and keeps it across scenes. The ads are not
/// part of the shop; the shop only checks that the instance is there.
/// </summary>
public class Adman : MonoBehaviour
{
	public static Adman instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
}
