/*
 * Mediator holding the injected InteractBase view, with no behaviour of its own.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class InteractBaseMediator : Mediator
{
	[Inject]
	public InteractBase view{ get; set; }
}
