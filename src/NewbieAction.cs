/*
 * Wraps a single click callback in a holder object.
 */
using UnityEngine;
using System;

public class NewbieAction
{
	public Action clickEvent;
}
