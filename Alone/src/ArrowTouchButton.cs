/*
 * A touch button that is fully opaque while pressed and at 0.8 alpha otherwise, applied from
 * construction on.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace Alone
{
	public class ArrowTouchButton : TouchButton
	{
		public ArrowTouchButton(string name) : base(name)
		{
			PressedChanged();
		}
		
		protected override void PressedChanged()
		{
			base.PressedChanged();
			
			Alpha = Pressed ? 1.0f : 0.8f;
		}
	}
}
