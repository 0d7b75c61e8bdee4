/*
 * Builds the interface tree once content loads, registers the two game states and enters the
 * intro. It also supplies a popup offering the full game. Two docks carry the layout: baseDock
 * holds mainDock, the fade overlay, the letterbox and the pause menu stack, in that order.
 * mainDock holds the play-time pieces: the touch area, the action prompt and the touch buttons.
 * ShowUpsell pauses play, and either of its popup buttons resumes it.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public partial class AloneGame
	{
		/// <summary>
		/// Builds the user interface, registers the game states and starts the intro.
		/// </summary>
		public override void LoadContent()
		{
			base.LoadContent();
			
			baseDock = new Dock() { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch };
			mainDock = new Dock() { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch };
			UserInterface.Children.Add(baseDock);
			baseDock.Children.Add(mainDock);
			
			gameTouchArea = new GameTouchArea() { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch };
			mainDock.Children.Add(gameTouchArea);
			
			// Touch takes precedence over a controller, and a controller over the keyboard. For
			// example, with UseTouchControls false and no controller as primary input, the
			// Keyboard display is chosen.
			EActionContextDisplayType displayType = UseTouchControls ? EActionContextDisplayType.Touch
				: (InputManager.UseControllerAsPrimaryInput() ? EActionContextDisplayType.GamePad : EActionContextDisplayType.Keyboard);
			actionContextDisplay = new ActionContextDisplay(DefaultFont, PixColor.Orange, PixColor.White, displayType)
			{
				HorizontalAlignment = EHorizontalAlignment.Left,
				VerticalAlignment = EVerticalAlignment.Top,
				HorizontalPadding = PixelScale * 2,
				VerticalPadding = PixelScale * 2
			};
			mainDock.Children.Add(actionContextDisplay);
			
			// The touch controls: arrows at the bottom left, Interact and Item at the bottom right.
			inputButtonDock = new Dock() { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch, Visible = false };
			HorizontalStack arrows = new HorizontalStack() { HorizontalAlignment = EHorizontalAlignment.Left, VerticalAlignment = EVerticalAlignment.Bottom };
			// The 0.5f argument selects the float constructor, whose components run from 0 to 1,
			// so the background is black at half alpha. Padding follows the pixel scale: at
			// PixelScale 3 it is 12 across and 9 down.
			arrows.Children.Add(new ArrowTouchButton("Left") { Child = new TextBlock(" < ") { HorizontalPadding = PixelScale * 4, VerticalPadding = PixelScale * 3 }, BackgroundColor = new PixColor(0, 0, 0, 0.5f) });
			arrows.Children.Add(new ArrowTouchButton("Right") { Child = new TextBlock(" > ") { HorizontalPadding = PixelScale * 4, VerticalPadding = PixelScale * 3 }, BackgroundColor = new PixColor(0, 0, 0, 0.5f) });
			inputButtonDock.Children.Add(arrows);
			HorizontalStack actions = new HorizontalStack() { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom };
			actions.Children.Add(new TextTouchButton("Interact", "Interact"));
			actions.Children.Add(new TextTouchButton("Item", "Item"));
			inputButtonDock.Children.Add(actions);
			// inputButtonDock goes in hidden, and nothing in LoadContent makes it visible, so the
			// arrows and action buttons stay out of sight until other code sets Visible.
			mainDock.Children.Add(inputButtonDock);
			
			// Like the touch buttons, the menu button starts hidden.
			menuButton = new TextTouchButton("ShowPauseMenu", "Menu") { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Top, Visible = false };
			mainDock.Children.Add(menuButton);
			
			// A plain element stretched over baseDock; no colour is given to it here.
			fadeOverlay = new UIElement() { HorizontalAlignment = EHorizontalAlignment.Stretch, VerticalAlignment = EVerticalAlignment.Stretch };
			baseDock.Children.Add(fadeOverlay);
			
			LetterBox = new LetterBox() { Visible = false };
			baseDock.Children.Add(LetterBox);
			
			// Backing out of the menu and choosing Resume both call HidePauseMenu. The menu has
			// five items, or six when the store allows the user to exit.
			pauseMenu = new GameMenu() { BackAction = HidePauseMenu };
			pauseMenu.AddItem(new GameMenuItem("Resume", HidePauseMenu));
			pauseMenu.AddItem(new GameMenuItem("How to Play", ShowHowToPlay));
			pauseMenu.AddItem(new GameMenuItem("About", ShowAbout));
			// Only the purchase and rating items are kept in fields, so other code can reach them
			// later.
			pauseMenu.AddItem(purchaseMenuItem = new GameMenuItem("Buy Full Game", AppStore.RequestPurchase));
			pauseMenu.AddItem(rateGameItem = new GameMenuItem("Rate Game", RateGame));
			if (AppStore.AllowsUserExit)
			{
				pauseMenu.AddItem(new GameMenuItem("Exit Game", ShowExitConfirmation));
			}
			// The stack is created hidden and empty; pauseMenu is not pushed onto it here.
			pauseMenuStack = new BackPopStack() { Visible = false };
			baseDock.Children.Add(pauseMenuStack);
			
			endingSequence = new EndingSequence();
			
			// Both states must be registered before SetGameState names one. Every element above
			// exists before the intro state starts.
			AddGameState("Intro", new IntroGameState());
			AddGameState("InGame", new InGameState());
			SetGameState("Intro");
		}
		
		/// <summary>
		/// Pauses the game under a popup offering the full game; the way stays shut.
		/// </summary>
		private bool ShowUpsell(string text, PixEntity entity)
		{
			// The game pauses before the popup appears. The given text gets the offer appended
			// after a blank line, so "Locked." becomes "Locked.\n\nBuy the full game to keep
			// exploring the house!". The buy button asks the store to sell the game and then
			// resumes at once, whatever the store answers.
			PauseGame();
			ShowPopup(text + "\n\nBuy the full game to keep exploring the house!",
			          new DialogInput()
			          {
			          	Text = "Buy Full Game",
			          	ButtonName = "PurchaseGame",
			          	Action = () => { AppStore.RequestPurchase(); ResumeGame(); },
			          	CloseOnInput = true
			          },
			          new DialogInput()
			          {
			          	Text = "Continue",
			          	ButtonName = "ContinueOrBack",
			          	Action = ResumeGame,
			          	CloseOnInput = true
			          });
			// The result is always false, because the popup's buttons only act later.
			return false;
		}
	}
}
