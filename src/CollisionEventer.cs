/*
 * Turns this object's six 2D trigger and collision callbacks into parameterless UnityEvents that
 * are wired in the inspector. The contact argument is dropped, so listeners cannot tell which
 * collider caused the event.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionEventer : MonoBehaviour {

	public UnityEvent triggerEnterEvent;
	public UnityEvent triggerStayEvent;
	public UnityEvent triggerExitEvent;
	public UnityEvent collisionEnterEvent;
	public UnityEvent collisionStayEvent;
	public UnityEvent collisionExitEvent;

	void OnTriggerEnter2D(Collider2D collider) {
		triggerEnterEvent.Invoke();
	}

	void OnTriggerStay2D(Collider2D collider) {
		triggerStayEvent.Invoke();
	}

	void OnTriggerExit2D(Collider2D collider) {
		triggerExitEvent.Invoke();
	}

	void OnCollisionEnter2D(Collision2D collision) {
		collisionEnterEvent.Invoke();
	}

	void OnCollisionStay2D(Collision2D collision) {
		collisionStayEvent.Invoke();
	}

	void OnCollisionExit2D(Collision2D collision) {
		collisionExitEvent.Invoke();
	}
}
