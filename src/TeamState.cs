/*
 * Base for team states; Awake caches the sibling Team component for subclasses.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TeamState : MonoBehaviour
{
	protected Team team;

    public Action<Charactor> Over;

	protected void Awake()
	{
		this.team = base.gameObject.GetComponent<Team>();
	}
}
