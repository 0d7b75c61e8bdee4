/*
 * Runs a wall switch whose effect is whatever delegate is assigned to SwitchAction, invoked on
 * each interaction. With none assigned, interacting does nothing.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class WallSwitch : InteractableEntity
	{
		public Action SwitchAction { get; set; }

		public WallSwitch ()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("WallSwitch"),
			                             3 * PixGame.PixelScale, 3 * PixGame.PixelScale);
			Animation.AddSequence ("Default", new int[]{0});
		}
		
		public override void Interact (PixEntity entity)
		{
			base.Interact (entity);
			if (SwitchAction != null)
			{
				SwitchAction();
			}
		}
	}
}
