/*
 * Asset that holds a set of audio clips.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class Sounds : ScriptableObject
	{
		public AudioClip[] Clips;
	}
}
