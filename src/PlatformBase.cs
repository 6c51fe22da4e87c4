/*
 * Base class whose virtual Share does nothing unless a subclass overrides it.
 */
using System;
using UnityEngine;
using PlatformID = System.String;
using Share = System.Boolean;

public class PlatformBase
{
	public virtual void Share()
	{
	}
}
