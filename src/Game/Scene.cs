using Game.GUI;
using Game.Gameplay;
using UnityEngine;

namespace Game
{
	public class Scene : MonoBehaviour
	{
		public Frontend Frontend { get; protected set; }
		public GameplayDirector GameplayDirector { get; protected set; }
	}
}
