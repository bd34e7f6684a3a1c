/*
 * Adds nothing to Monster; all of its behaviour is inherited.
 */
using UnityEngine;

public class LavaBall : Monster
{
}
