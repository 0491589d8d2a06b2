/*
 * Shows a sequence of guide prompts one at a time and remembers which have been finished across
 * sessions. Init picks the first event whose PlayerPrefs flag is still 0 and calls CallEvent.
 * CallEvent places that event's prefab as a child of this object. EventComplete saves the flag and
 * removes the prefab, and DeleteEvent removes it without saving.
 */
using UnityEngine;
using System.Collections.Generic;
using System;





public class Guides : MonoBehaviour
{
	public bool isActive;
 	public static Guides instance;
	public List<GuideEvent> events;
	private string nameEventCurrent;
	private GameObject uiEventCurrent;
	void Awake()
	    {
		    if(isActive)
		    instance=this;
	    }
        public void Init()
        {
		if(!isActive)
		return;
            for(var x=0;x< events.Count;x++)
            {
                // GetInt returns 0 for a key never set, so unseen events count as pending.
                if(PlayerPrefs.GetInt(events[x].nameEvent)==0)
                {
                    CallEvent(events[x].nameEvent);
                    return;
                }
            }
        }
        public void CallEvent(string nameEvent)
        {
	    if(!isActive)
	    return;
            nameEventCurrent=nameEvent;
            GuideEvent eventGuide=events.Find(delegate(GuideEvent w) {return w.nameEvent==nameEvent;} );
            uiEventCurrent=Instantiate(eventGuide.uiEvent, gameObject.transform.position, eventGuide.uiEvent.transform.localRotation);
            uiEventCurrent.transform.parent=gameObject.transform;
            uiEventCurrent.transform.localRotation= eventGuide.uiEvent.transform.localRotation;
            uiEventCurrent.transform.localScale= new Vector3(10,10,1);
        }
        public void EventComplete(int eventIndex)
        {
            // An index naming any event other than the shown one saves nothing.
            if(events[eventIndex].nameEvent==nameEventCurrent)
            {
            PlayerPrefs.SetInt(events[eventIndex].nameEvent,1);
            Destroy(uiEventCurrent);
            }
        }
        public void DeleteEvent()
        {
            if(uiEventCurrent!=null)
            {
                Destroy(uiEventCurrent);
            }
        }
}
[Serializable]
public class GuideEvent
{
    public string nameEvent;
    public GameObject uiEvent;
}
