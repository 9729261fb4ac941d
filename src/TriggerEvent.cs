/*
 * Forwards Unity's 2D trigger enter, stay and exit messages to assignable delegates, passing this
 * component along so one handler can tell which trigger fired. Each forward is skipped when its
 * delegate is unassigned.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour {

    public UnityAction<TriggerEvent, Collider2D> onTriggerEnter2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerStay2D;
    public UnityAction<TriggerEvent, Collider2D> onTriggerExit2D;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Enter events are also logged with the other collider's name.
        Debug.Log("OnTriggerEnter2D: " + collider.name);
        if (onTriggerEnter2D != null)
        {
            onTriggerEnter2D(this, collider);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (onTriggerExit2D != null)
        {
            onTriggerExit2D(this, collider);
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (onTriggerStay2D != null)
        {
            onTriggerStay2D(this, collider);
        }
    }
}
