using UnityEngine;

namespace SoldeFen
{
	/// <summary>
	/// Instance is the scene's T, or a new GameObject named after T carrying one when the scene has
	/// none.
	/// </summary>
	public class SSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}
	}
}
