/*
 * String constants naming tags, so each tag name is spelled once.
 */
using UnityEngine;
public class TAGS
{
	public const string HurtDamage = "HurtDamage";
	public const string Wall = "Wall";
	public const string BulletBox = "BulletBox";
}
