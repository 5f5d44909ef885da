/*
 * Declares a bullet type that adds nothing to AbstractBullet.
 */
using UnityEngine;

public class RayBullet : AbstractBullet
{
	
}
