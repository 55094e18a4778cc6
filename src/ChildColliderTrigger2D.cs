/*
 * Forwards 2D physics callbacks from a child object's collider to its immediate parent through
 * SendMessage, so scripts on the parent can react to contacts on the child. Each of the six
 * trigger and collision callbacks has its own inspector flag, and a callback is forwarded only
 * while the hierarchy's root object is active.
 */
using UnityEngine;

public class ChildColliderTrigger2D : MonoBehaviour {

	public bool isSendTriggerEnter2D;
	public bool isSendTriggerStay2D;
	public bool isSendTriggerExit2D;
	public bool isSendCollisionEnter2D;
	public bool isSendCollisionStay2D;
	public bool isSendCollisionExit2D;

	GameObject parent;

	void Start () {
		// The parent is looked up once here. The object must therefore have a parent when Start
		// runs, and later re-parenting is not picked up.
		parent = gameObject.transform.parent.gameObject;
	}
	
	void OnTriggerEnter2D(Collider2D collider) {
		if( gameObject.transform.root.gameObject.activeSelf ) {
			if( isSendTriggerEnter2D ) parent.SendMessage("OnTriggerEnter2D", collider);
		}
	}

	void OnTriggerStay2D(Collider2D collider) {
		if( gameObject.transform.root.gameObject.activeSelf ) {
			if( isSendTriggerStay2D ) parent.SendMessage("OnTriggerStay2D", collider);
		}
	}

	void OnTriggerExit2D(Collider2D collider) {
		if( gameObject.transform.root.gameObject.activeSelf ) {
			if( isSendTriggerExit2D ) parent.SendMessage("OnTriggerExit2D", collider);
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if( gameObject.transform.root.gameObject.activeSelf ) {
			if( isSendCollisionEnter2D ) parent.SendMessage("OnCollisionEnter2D", collision);
		}
	}

	void OnCollisionStay2D(Collision2D collision) {
		if( gameObject.transform.root.gameObject.activeSelf ) {
			if( isSendCollisionStay2D ) parent.SendMessage("OnCollisionStay2D", collision);
		}
	}

	void OnCollisionExit2D(Collision2D collision) {
		if( gameObject.transform.root.gameObject.activeSelf ) {
			if( isSendCollisionExit2D ) parent.SendMessage("OnCollisionExit2D", collision);
		}
	}
}
