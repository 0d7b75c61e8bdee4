using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#if IOS
using MonoTouch.UIKit;
using MonoTouch.ObjCRuntime;
using MonoTouch.Foundation;
using AdventureLib.IOS;
#endif
using AdventureLib;
using PixelEngine;

namespace Alone
{
	#region Game
	public class GameTouchArea : UIElement
	{
		float dx = 0;
		int touchID = 0;
		public override bool HandleTouch(PixTouch touch)
		{
			if( AloneGame.Instance.InGame && AloneGame.Instance.CameraFocusEntity != null && AloneGame.Instance.CameraFocusEntity is MovingActor)
			{
				var actor = AloneGame.Instance.CameraFocusEntity as MovingActor;
                var actorX = actor.MidX - PixGame.Instance.CameraX;
                switch( touch.TouchState )
				{
				case EPixTouchState.Moved:
					if( touch.Position.X > actorX )
					{
						if( dx == 1 ) actor.ForceMove = 1;
					}
					else
					{
						if( dx == -1 ) actor.ForceMove = -1;
					}
					break;
				case EPixTouchState.Released:
					if( touch.Position.X > actorX )
					{
						dx = 1;
						actor.ForceMove = 1;
					}
					else
					{
						dx = -1;
						actor.ForceMove = -1;
					}
					break;
				case EPixTouchState.Pressed:
					if( touch.Position.X > actorX )
					{
						dx = 1;
					}
					else
					{
						dx = -1;
					}
					touchID = touch.TouchID;
					break;
				case EPixTouchState.Cancelled:
					if( touchID == touch.TouchID )
					{
						dx = 0;
					}
					break;
				}
				return true;
			}
			return false;
		}

		public override bool HandleGesture(PixGesture gesture)
		{
			if( AloneGame.Instance.InGame && AloneGame.Instance.CameraFocusEntity != null && AloneGame.Instance.CameraFocusEntity is MovingActor)
			{
				var actor = AloneGame.Instance.CameraFocusEntity as MovingActor;
				switch( gesture.GestureType )
				{
				case EPixGestureType.Tap:
					actor.GoToX( gesture.Position.X + PixGame.Instance.CameraX );
					break;
				case EPixGestureType.DoubleTap:
					if( Math.Abs( actor.MidX - ( gesture.Position.X + PixGame.Instance.CameraX ) ) < PixGame.PixelScale * 20 )
					{
						PixGameBase.InputManager.AddPressed( "Interact" );
					}
					break;
				}
				return true;
			}
			return false;
		}
	}
	#endregion

	#region UserInterface

	public class UIStack : UIElementWrapper
	{
		public UIElement ActiveElement
		{
			get { return elementStack.Peek(); }
		}
		protected Stack<UIElement> elementStack = new Stack<UIElement>();

		public void Clear()
		{
			elementStack.Clear();
			Child = null;

			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public void PushElement( UIElement element )
		{
			elementStack.Push( element );
			Child = element;

			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}

		public void PopElement()
		{
			if( elementStack.Count > 0 )
			{
				elementStack.Pop();
			}

			if( elementStack.Count > 0 )
			{
				Child = elementStack.Peek();
			}
			else
			{
				Child = null;
			}

			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}
	}

	public class BackPopStack : UIStack
	{
		public override void HandleInput( PixInputManager inputManager)
		{
			base.HandleInput( inputManager );

			if( PixGameBase.InputManager.WasClicked( "MenuBack" ) )
			{
				if( elementStack.Count > 1 )
				{
					this.PopElement();
					PixGameBase.Instance.PlaySound( "MenuBack" );
				}
			}
		}
	}

	public class LogoTouchButton : TouchButton
	{
		public LogoTouchButton( string name, string imageName, string text)
			: base( name)
		{
			this.HorizontalAlignment = EHorizontalAlignment.Centered;

            var stack = new HorizontalStack();
            stack.Children.Add(new ImageElement(imageName));
            stack.Children.Add(new TextBlock(text) { VerticalAlignment = EVerticalAlignment.Bottom, HorizontalPadding = PixGame.PixelScale * 5 });
            this.Child = stack;
		}

		protected override void PressedChanged()
		{
			base.PressedChanged();

			if( PixGameBase.SupportsTouch )
			{
				if( Pressed )
                {
                    this.BackgroundColor = new PixColor(1, 1, 1, 0.5f);
                }
                else
                {
                    this.BackgroundColor = PixColor.Transparent;
                }
			}
		}
	}

	public class AboutDialog : InputDialog
	{
		public AboutDialog()
			: base( PixGame.Instance.GetImage( "PopupOutlineNinePatch") )
		{
			this.CloseAction = AloneGame.Instance.ClosePopup;

            VerticalStack panel = new VerticalStack();
            panel.Children.Add(new TextBlock("A Brarafen Software Game\n"));
            panel.Children.Add(new LogoTouchButton( "Facebook", "LogoFacebook", "Facebook:\nfacebook.com/ExampleStudio"));
            panel.Children.Add(new LogoTouchButton( "Twitter", "LogoTwitter", "Twitter:\n@ExampleStudio"));
            this.SetContents( panel );

			AddInput( new DialogInput() { Text = "Back", ButtonName = "ContinueOrBack", CloseOnInput = true } );
		}

		public override void HandleInput( PixInputManager inputManager)
		{
			base.HandleInput( inputManager );

			if( PixGameBase.SupportsTouch && AppStore.CanOpenURLs)
			{
				if( inputManager.WasReleased( "Facebook" ) )
				{
					PixGameBase.Instance.OpenUrl( "http://facebook.com/examplestudio" );
				}
				else if( inputManager.WasReleased( "Twitter" ) )
				{
					PixGameBase.Instance.OpenUrl( "http://twitter.com/ExampleStudio" );
				}
			}
		}
	}

	public class EndOfGameDialog : InputDialog
	{
		public EndOfGameDialog()
			: base( PixGame.Instance.GetImage( "PopupOutlineNinePatch") )
		{
			this.CloseAction = AloneGame.Instance.ClosePopup;

            VerticalStack panel = new VerticalStack();
            panel.Children.Add(new TextBlock("That's all Folks! Thanks for playing,\nand thank you for your purchase!\n"));
            panel.Children.Add(new LogoTouchButton( "Facebook", "LogoFacebook", "Facebook:\nfacebook.com/ExampleStudio"));
            panel.Children.Add(new LogoTouchButton( "Twitter", "LogoTwitter", "Twitter:\n@ExampleStudio"));
            this.SetContents( panel );

			if( AppStore.AllowsUserExit)
			{
				AddInput( new DialogInput() { Text = "Exit Game", ButtonName = "ContinueOrBack", Action = PixGame.Instance.Exit, WaitForRelease = true } );
			}

			if( AppStore.CanRateGame)
			{
				AddInput( new DialogInput() { Text = "Rate Game", ButtonName = "RateGame", Action = PixGame.Instance.RateGame, CloseOnInput = false } );
			}

			if( AppStore.CanGoToCompany)
			{
				AddInput( new DialogInput() { Text = "More Games", ButtonName = "MoreGames", Action = PixGame.Instance.ShowCompanyInStore, CloseOnInput = false } );
			}
		}

		public override void HandleInput( PixInputManager inputManager)
		{
			base.HandleInput( inputManager );

			if( PixGameBase.SupportsTouch && AppStore.CanOpenURLs)
			{
				if( inputManager.WasReleased( "Facebook" ) )
				{
					PixGameBase.Instance.OpenUrl( "http://facebook.com/examplestudio" );
				}
                else if (inputManager.WasReleased("Twitter"))
                {
                    PixGameBase.Instance.OpenUrl("http://twitter.com/ExampleStudio");
                }
			}
		}
	}
	#endregion

    #region NEnums
    enum EFadeState
    {
        In,
        Show,
        Out,
        Between
    }

    public enum EBrotherBehavior
    {
        StayPut,
        Wander,
        FindObject,
        FollowAndTalk,
        Read
    }

    public enum EScreenSize
    {
        Small,
        Medium,
        Large,
        XLarge
    }
    #endregion
}
