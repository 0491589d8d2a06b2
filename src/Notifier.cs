/*
 * Three delegate types: two take nothing, one passes an int id.
 */
using UnityEngine;

public delegate void Notifier ();
public delegate void Notification ();
public delegate void SendID (int id);
