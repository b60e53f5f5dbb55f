/*
 * Destroys its GameObject two seconds after creation, cleaning up the particle effect.
 */
using UnityEngine;

public class DestroyParticles : MonoBehaviour
{

	void Awake()
	{
		Destroy(gameObject, 2);
	}
}
