// Stand-in for Unity's EventTrigger pointer down/up wiring (the host's `down PATH` / `up PATH`).
using UnityEngine;
using UnityEngine.Events;

public class PointerEvents : MonoBehaviour
{
	public UnityEvent onDown = new UnityEvent(), onUp = new UnityEvent();
}
