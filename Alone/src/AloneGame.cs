/*
 * Runs a play session on top of the adventure engine. StartGame clears the world, builds every
 * room, links paired doors both ways, wires one-way sound propagation, scatters clouds and places
 * the player; StopGame and EndGame hand control back. While in game and unpaused, Update each
 * frame keeps the current room on the camera's focus entity and updates all rooms and particles.
 * It also eases a black overlay's alpha toward its target and opens the pause menu on request.
 * Popups form a stack whose top owns input, and the pause menu, purchase thanks and help screens
 * are built on that stack and the fade.
 */
using System;
using System.Collections.Generic;
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Alone
{
	public partial class AloneGame : AdventureGame
	{
		public const float DefaultBloomSaturation = 1.25f;
		public const float DefaultBaseSaturation = 1.0f;
		public const float DefaultBloomThreshold = 0.7f;
		public const float DefaultBloomBlur = 3.0f;

		private Dock baseDock;
		private Dock mainDock;
		private ActionContextDisplay actionContextDisplay;
		private UIElement fadeOverlay;
		/// <summary>
		/// Alpha units per second for overlay easing; at 0.6 a full fade from 1 to 0 takes about
		/// 1.7 seconds.
		/// </summary>
		private float fadeSpeed = 0.6f;
		/// <summary>
		/// Target alpha; Update moves currentOverlayAlpha toward it and paints the result onto
		/// fadeOverlay as black.
		/// </summary>
		private float desiredOverlayAlpha;
		private float currentOverlayAlpha;
		private List<Kitten> kittens = new List<Kitten>();

		private EndingSequence endingSequence;
		private BackPopStack pauseMenuStack;
		private GameMenu pauseMenu;
		private GameMenuItem purchaseMenuItem;
		private GameMenuItem rateGameItem;
		private Dock inputButtonDock;
		private TextTouchButton menuButton;
		private GameTouchArea gameTouchArea;
		/// <summary>
		/// Kept equal to popups.Count by ShowPopup and ClosePopup, and read through NumPopups to
		/// block the pause menu while any popup is open.
		/// </summary>
		private int numPopups;
		/// <summary>
		/// Open popups, newest on top; ClosePopup removes the top one.
		/// </summary>
		private Stack<UIElement> popups = new Stack<UIElement>();

		public EScreenSize ScreenSize { get; private set; }
		public bool InGame { get; private set; }
		
		/// <summary>
		/// Whether we are using touch controls
		/// </summary>
		public bool UseTouchControls { get; private set; }
		/// <summary>
		/// Together with InGame, lets Update and LostControl open the pause menu during credits,
		/// where "Interrupt" also opens it.
		/// </summary>
		public bool InCredits { get; set; }
		
		/// <summary>
		/// Gets the instance of the game.
		/// </summary>
		/// <value>The instance.</value>
		public static AloneGame Instance { get { return PixGame.Instance as AloneGame; } }
		
		/// <summary>
		/// Gets the current player
		/// </summary>
		/// <value>The player.</value>
		public new AlonePlayer Player
		{
			get
			{
				// The as cast yields null when the base player is not an AlonePlayer.
				return base .Player as AlonePlayer;
			}
			protected set
			{
				base.Player = value;
			}
		}
		
		/// <summary>
		/// Gets the kittens.
		/// </summary>
		/// <value>The kittens.</value>
		public List<Kitten> Kittens
		{
			get
			{
				return kittens;
			}
		}
		
		/// <summary>
		/// Gets the action context display.
		/// </summary>
		/// <value>The action context display.</value>
		public ActionContextDisplay ActionContextDisplay
		{
			get
			{
				return actionContextDisplay;
			}
		}
		
		public LetterBox LetterBox { get; set; }
		
		/// <summary>
		/// Gets or sets the fade speed.
		/// </summary>
		/// <value>The fade speed.</value>
		public float FadeSpeed
		{
			get
			{
				return fadeSpeed;
			}
			set
			{
				fadeSpeed = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the desired state of the overlay alpha.
		/// </summary>
		/// <value>The desired state of the overlay alpha.</value>
		public float DesiredOverlayAlpha
		{
			get
			{
				return desiredOverlayAlpha;
			}
			set
			{
				desiredOverlayAlpha = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the current state of the overlay alpha.
		/// </summary>
		/// <value>The current state of the overlay alpha.</value>
		public float CurrentOverlayAlpha
		{
			get
			{
				return currentOverlayAlpha;
			}
			set
			{
				currentOverlayAlpha = value;
			}
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Alone.AloneGame"/> class.
		/// </summary>
		/// <param name="width">The width to create the window at.</param>
		/// <param name="height">The height to create the window at.</param>
		/// <param name="screenSize">The screen size to use.</param>
		/// <param name="useTouchControls">Whether we are using touch or button controls.</param>
		/// <param name="supportsTouch">Whether we have a touch screen.</param>
		public AloneGame(int width, int height, EScreenSize screenSize, bool useTouchControls, bool supportsTouch) : base(width, height)
		{
			UseTouchControls = useTouchControls;
			SupportsTouch = supportsTouch;
			ScreenSize = screenSize;
			
			// Pixel scale by screen size: Small 3, Medium 6, Large 7, XLarge 9; any other value
			// leaves PixelScale unchanged.
			switch (ScreenSize)
			{
			case EScreenSize.Small:
				PixelScale = 3;
				break;
					
			case EScreenSize.Medium:
				PixelScale = 6;
				break;
					
			case EScreenSize.Large:
				PixelScale = 7;
				break;
					
			case EScreenSize.XLarge:
				PixelScale = 9;
				break;
			}
		}

		public override void Initialize()
		{
			base.Initialize ();
		}
		
		/// <summary>
		/// Builds a new session from scratch, and inputButtonDock, menuButton and LetterBox must
		/// already exist, since they are used without checks when their conditions hold. The keys
		/// given to AddRoom are the ones GetRoom looks up later, so "FrontStreet", "Kitchen" and
		/// "BackRoomFront" must keep these exact names.
		/// </summary>
		public void StartGame()
		{
			if (UseTouchControls)
			{
				inputButtonDock.Visible = true;
				PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
			}
			
			if (SupportsTouch)
			{
				menuButton.Visible = true;
				PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
			}
			
			// The visible band runs between the two bars: with ScreenHeight 720, TopLetterbox 40
			// and BottomLetterbox 40 the rectangle starts at y 40 and is 640 high.
			if (TopLetterbox > 0)
			{
				LetterBox.Visible = true;
				LetterBox.SetVisibleArea(new Rectangle(0, (int)TopLetterbox, ScreenWidth, ScreenHeight - (int)BottomLetterbox - (int)TopLetterbox));
			}
			
			// Clears objects from any earlier session so a repeated StartGame does not stack a
			// second player and another set of clouds.
			RemoveAllObjects();
			InGame = true;
			// The overlay starts as opaque black and Update eases it to clear, so the scene fades
			// in.
			DesiredOverlayAlpha = 0;
			CurrentOverlayAlpha = 1;
			
			BackgroundColor = new PixColor(41, 147, 200);
			
			FrontStreet frontStreet = new FrontStreet();
			AddRoom("FrontStreet", frontStreet);

			AddRoom("LeftStreet", new Room(-Room.RoomWidth * 3, 0, "LeftStreet"));
			
			FrontYard frontYard = new FrontYard();
			AddRoom("FrontYard", frontYard);
			
			LivingRoom livingRoom = new LivingRoom();
			AddRoom("LivingRoom", livingRoom);
			
			Kitchen kitchen = new Kitchen();
			AddRoom("Kitchen", kitchen);
			
			Hallway hallway = new Hallway();
			AddRoom("Hallway", hallway);
			
			// Door links are set in both directions so either side leads to the other; every pair
			// below needs both assignments.
			kitchen.StairsUp.OtherDoor = hallway.StairsDown;
			hallway.StairsDown.OtherDoor = kitchen.StairsUp;
			
			DiningRoom diningRoom = new DiningRoom();
			AddRoom("DiningRoom", diningRoom);
			
			RoofRight roofRight = new RoofRight();
			AddRoom("RoofRight", roofRight);
			
			RoofLeft roofLeft = new RoofLeft();
			AddRoom("RoofLeft", roofLeft);
			
			Porch porch = new Porch();
			AddRoom("Porch", porch);
			
			livingRoom.Door.OtherDoor = porch.Door;
			porch.Door.OtherDoor = livingRoom.Door;
			
			Garage garage = new Garage();
			AddRoom("Garage", garage);
			
			Backyard backyard = new Backyard();
			AddRoom("Backyard", backyard);
			
			Bedroom bedroom = new Bedroom();
			AddRoom("Bedroom", bedroom);
			
			BedroomBrother bedroomBrother = new BedroomBrother();
			AddRoom("BedroomBrother", bedroomBrother);
			
			hallway.BrotherDoor.OtherDoor = bedroomBrother.Door;
			bedroomBrother.Door.OtherDoor = hallway.BrotherDoor;
			
			BedroomParents bedroomParents = new BedroomParents();
			AddRoom("BedroomParents", bedroomParents);

			WallOutsideBack wallOutsideBack = new WallOutsideBack();
			AddRoom("WallOutsideBack", wallOutsideBack);
			
			bedroomParents.Window.OtherDoor = wallOutsideBack.Window;
			wallOutsideBack.Window.OtherDoor = bedroomParents.Window;
			
			AddRoom("WallOutsideFront", new Room(0, -10000 - Room.RoomHeight, "HouseWallFront"));
			AddRoom("FrontFromBehind", new Room(Room.RoomWidth, -10000, "FrontYard"));
			AddRoom("RoofOutsideBack", new Room(-Room.RoomWidth, -10000 - Room.RoomHeight * 2, "RoofOutsideBack"));
			AddRoom("RoofOutsideFront", new Room(0, -10000 - Room.RoomHeight * 2, "RoofOutsideFront"));
			
			BackRoomFront backRoomFront = new BackRoomFront();
			AddRoom("BackRoomFront", backRoomFront);
			
			AddRoom("BackerYardFront", new Room(Room.RoomWidth * 4, 0, "FrontYard"));
			AddRoom("BackerYardUnderground", new Room(Room.RoomWidth * 4, Room.RoomHeight, "Underground"));

			BackRoomBack backRoomBack = new BackRoomBack();
			AddRoom("BackRoomBack", backRoomBack);
			
			AddRoom("BackerYardBack", new Room(-Room.RoomWidth * 4, -10000, "FrontYard"));
			
			backRoomFront.Door.OtherDoor = backRoomBack.Door;
			backRoomBack.Door.OtherDoor = backRoomFront.Door;
			
			BackRoomBasement backRoomBasement = new BackRoomBasement();
			AddRoom("BackRoomBasement", backRoomBasement);
			
			backRoomFront.StairsDown.OtherDoor = backRoomBasement.StairsUp;
			backRoomBasement.StairsUp.OtherDoor = backRoomFront.StairsDown;
			
			LaundryRoom laundryRoom = new LaundryRoom();
			AddRoom("LaundryRoom", laundryRoom);
			
			AddRoom("Underground", new Room(Room.RoomWidth, Room.RoomHeight, "Underground"));

			// Each call is one-way with its own factor. The living room takes bedroom sound at 0.1
			// while the bedroom takes living room sound at 0.2, and the porch hears the living
			// room with no reverse entry.
			frontStreet.PropagateSoundFrom(frontYard, 0.3f);
			livingRoom.PropagateSoundFrom(frontYard, 0.2f);
			livingRoom.PropagateSoundFrom(kitchen, 0.2f);
			livingRoom.PropagateSoundFrom(bedroom, 0.1f);
			porch.PropagateSoundFrom(livingRoom, 0.1f);
			porch.PropagateSoundFrom(frontYard, 0.2f);
			garage.PropagateSoundFrom(kitchen, 0.1f);
			kitchen.PropagateSoundFrom(livingRoom, 0.2f);
			kitchen.PropagateSoundFrom(diningRoom, 0.2f);
			kitchen.PropagateSoundFrom(hallway, 0.1f);
			hallway.PropagateSoundFrom(kitchen, 0.2f);
			hallway.PropagateSoundFrom(bedroom, 0.1f);
			hallway.PropagateSoundFrom(diningRoom, 0.2f);
			bedroomParents.PropagateSoundFrom(hallway, 0.2f);
			bedroomParents.PropagateSoundFrom(diningRoom, 0.2f);
			bedroom.PropagateSoundFrom(frontYard, 0.2f);
			bedroom.PropagateSoundFrom(livingRoom, 0.2f);
			bedroom.PropagateSoundFrom(kitchen, 0.2f);
			bedroom.PropagateSoundFrom(hallway, 0.2f);
			bedroom.PropagateSoundFrom(diningRoom, 0.2f);
			diningRoom.PropagateSoundFrom(kitchen, 0.2f);
			diningRoom.PropagateSoundFrom(laundryRoom, 0.2f);
			diningRoom.PropagateSoundFrom(bedroomParents, 0.2f);
			
			backRoomFront.PropagateSoundFrom(diningRoom, 0.2f);
			backRoomFront.PropagateSoundFrom(backRoomBasement, 0.2f);
			backRoomBasement.PropagateSoundFrom(backRoomFront, 0.2f);
			backRoomBasement.PropagateSoundFrom(laundryRoom, 0.2f);
			laundryRoom.PropagateSoundFrom(diningRoom, 0.2f);
			laundryRoom.PropagateSoundFrom(backRoomBasement, 0.2f);

			// Clouds span from one room width before the front street to one room width past the
			// dining room, and MinX and MaxX give each cloud that span.
			float startPos = frontStreet.StartX - Room.RoomWidth;
			float endPos = diningRoom.EndX + Room.RoomWidth;
			
			float position = startPos;
			// Each cloud gets a depth 0.0001 above the previous one, starting at 0.99, so no two
			// clouds share a depth.
			float depth = 0.99f;

			while (position < endPos)
			{
				Cloud cloud = new Cloud();
				cloud.Depth = depth;
				cloud.X = position;
				cloud.MinX = startPos;
				cloud.MaxX = endPos;
				// Vertical offset in scaled pixels: if Random.Next(20) gives 5, Y is -10 times
				// PixelScale, which at scale 3 is -30.
				cloud.Y = (-15 + Random.Next(20)) * PixelScale;
				
				cloud.DX = 2 + Random.Next() * 2.5f * PixelScale;
					
				AddObject(cloud);
				
				// The gap to the next cloud is half a room width plus half the random value in
				// room widths; a random value of 0.5 gives 0.75 room widths.
				position += Room.RoomWidth * (0.5f + Random.Next() * 0.5f);
				depth += 0.0001f;
			}

			// The player is created after the clouds, and the room is set before placement because
			// X and Y are taken from CurrentRoom.
			Player = new AlonePlayer();
			AddObject(Player);

			DesiredOverlayAlpha = 0;
			CurrentOverlayAlpha = 1;

			SetRoom(GetRoom("FrontStreet"));
			Player.X = CurrentRoom.StartX + PixelScale * 85;
			// Y is the top edge, so subtracting Height puts the player's bottom on FloorMid; X is
			// 85 scaled pixels into the room.
			Player.Y = CurrentRoom.FloorMid - Player.Height;
			
			// The camera follows the player, with MoveCameraInstantly set before this first
			// UpdateCamera.
			CameraFocusEntity = Player;
			MoveCameraInstantly = true;
			UpdateCamera();
		}
		
		/// <summary>
		/// Stops the in-game branch of Update and hides the touch controls, and clearing pressed
		/// input keeps earlier presses from being read afterwards.
		/// </summary>
		public void StopGame()
		{
			InGame = false;
			InputManager.ClearPressed();
			
			if (UseTouchControls)
			{
				inputButtonDock.Visible = false;
				UserInterface.NeedLayoutUpdate = true;
			}
			
			if (SupportsTouch)
			{
				menuButton.Visible = false;
				UserInterface.NeedLayoutUpdate = true;
			}
		}
		
		public void EndGame()
		{
			// StopGame runs first so InGame is false before the ending sequence is added.
			StopGame();
			AddObject(endingSequence);
		}
		
		public void SetActionContext(string interactText, string itemText)
		{
			actionContextDisplay.SetText(interactText, itemText);
			// New text can change the display's size, so layout is recomputed.
			UserInterface.NeedLayoutUpdate = true;
		}
		
		/// <summary>
		/// Jumps the overlay to fromAlpha, and Update then eases it to toAlpha at speed alpha units
		/// per second.
		/// </summary>
		public void Fade(float fromAlpha, float toAlpha, float speed)
		{
			CurrentOverlayAlpha = fromAlpha;
			DesiredOverlayAlpha = toAlpha;
			FadeSpeed = speed;
		}
		
		/// <summary>
		/// Continues from the overlay's present alpha instead of jumping.
		/// </summary>
		public void Fade(float toAlpha, float speed)
		{
			DesiredOverlayAlpha = toAlpha;
			FadeSpeed = speed;
		}
		
		/// <summary>
		/// Update the game.
		/// </summary>
		/// <param name="secondsElapsed">The number of seconds elapsed since the last update.</param>
		public override void Update(float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			if (InGame && !Paused)
			{
				// Update camera
				SetRoom(CameraFocusEntity.Room);
				UpdateCamera();
				
				foreach (Room room in AllRooms)
				{
					room.Update(secondsElapsed);
				}
				
				PixelParticleSystem.Update(secondsElapsed);
			}
			
			// Update fading overlay
			if (Math.Abs(CurrentOverlayAlpha - DesiredOverlayAlpha) < 0.01f)
			{
				CurrentOverlayAlpha = DesiredOverlayAlpha;
			}
			else
			{
				if (CurrentOverlayAlpha < DesiredOverlayAlpha)
				{
					CurrentOverlayAlpha = Math.Min(CurrentOverlayAlpha + FadeSpeed * secondsElapsed, DesiredOverlayAlpha);
				}
				else
				{
					CurrentOverlayAlpha = Math.Max(CurrentOverlayAlpha - FadeSpeed * secondsElapsed, DesiredOverlayAlpha);
				}
			}
			
			// This runs even while paused, so the pause menu's own fades still play.
			fadeOverlay.BackgroundColor = new PixColor(0, 0, 0, CurrentOverlayAlpha);

			// The pause menu opens only when nothing else is up; "Interrupt" opens it only during
			// credits.
			if (!Paused && NumPopups == 0)
			{
				if ((InGame || InCredits) && (InputManager.WasClicked("ShowPauseMenu") || (InCredits && InputManager.WasClicked("Interrupt"))))
				{
					ShowPauseMenu();
				}
			}
		}

		/// <summary>
		/// Draw the game.
		/// </summary>
		public override void Draw()
		{
			base.Draw();
		}

		public override void DrawImages()
		{
			base.DrawImages();
			PixelParticleSystem.Draw();
		}
		
		public void ShowPauseMenu()
		{
			ShowPauseMenu(true);
		}
		
		public void ShowPauseMenu(bool playSound)
		{
			// The purchase item shows only in trial mode and the rate item only outside it.
			if (purchaseMenuItem != null)
			{
				purchaseMenuItem.UIElement.Visible = IsTrialMode;
			}
			
			if (rateGameItem != null)
			{
				rateGameItem.UIElement.Visible = !IsTrialMode;
			}
			
			// The overlay fades to 0.6 at speed 2, or at 20 when silent, where it goes from clear
			// to 0.6 in 0.03 seconds.
			Fade(0.6f, (playSound ? 2 : 20));
			
			pauseMenuStack.Visible = true;
			// The stack is cleared so the pause menu is its only element, and the menu then
			// becomes the active input element that HidePauseMenu pops.
			pauseMenuStack.Clear();
			pauseMenuStack.PushElement(pauseMenu);
			
			pauseMenu.SelectIndex(0, false);
			
			if (playSound)
			{
				PlaySound("MenuSelect");
			}

			UserInterface.PushActiveInputElement(pauseMenu);
			UserInterface.NeedLayoutUpdate = true;

			PauseGame();
		}
		
		/// <summary>
		/// Undoes ShowPauseMenu: clears the overlay at speed 2, pops the menu's input element and
		/// clears presses so the closing button is not also read by the game.
		/// </summary>
		public void HidePauseMenu()
		{
			Fade(0, 2);
			
			UserInterface.PopActiveInputElement();
			pauseMenuStack.Visible = false;
			InputManager.ClearPressed();

			ResumeGame();
		}
		
		public override void LostControl()
		{
			// Losing control during play or credits opens the pause menu silently and quickly,
			// unless the menu or a popup is already up.
			if (!Paused && NumPopups == 0 && (InGame || InCredits))
			{
				ShowPauseMenu(false);
			}
			
			base.LostControl();
		}
		
		public override void GamePurchased()
		{
			base.GamePurchased();
			
			// Purchase and rate item visibility is refreshed for the new mode, as in
			// ShowPauseMenu.
			if (purchaseMenuItem != null)
			{
				purchaseMenuItem.UIElement.Visible = IsTrialMode;
			}
			
			if (rateGameItem != null)
			{
				rateGameItem.UIElement.Visible = !IsTrialMode;
			}
			
			Kitchen kitchen = GetRoom("Kitchen") as Kitchen;			
			
			// The kitchen stairs' OpenAction is removed only once Mom is distracted, while the
			// back room stairs' OpenAction is removed unconditionally.
			if (kitchen.Mom.Distracted)
			{
				kitchen.StairsUp.OpenAction = null;
			}

			BackRoomFront backFront = GetRoom("BackRoomFront") as BackRoomFront;
			backFront.StairsDown.OpenAction = null;
			
			pauseMenu.SelectIndex(0);
			
			// The thank-you appears once per save, since the key is set and saved right after.
			// ClosePopup first closes the top popup if one is open, and Continue resumes the game.
			if (!PixSaveState.HasKey("PurchaseThankyouShown"))
			{
				ClosePopup();
				
				ShowPopup("Thank you for your purchase!\n\nBrarafen Software is a small, independent\ngame developer and every purchase is very\nmuch appreciated.", new DialogInput[]
				          {
				          	new DialogInput()
				          	{
					          	Text = "Continue",
				          		ButtonName = "ContinueOrBack",
				          		Action = ResumeGame,
				          		CloseOnInput = true
				          	}
				          });
				
				PixSaveState.SetBool("PurchaseThankyouShown", true);
				PixSaveState.Save();
			}
		}
		
		private void ShowAbout()
		{
			ShowPopup(new AboutDialog());
		}
		
		private void ShowHowToPlay()
		{
			// Touch controls get a single text popup. Otherwise the help is built from stacked
			// blocks, showing controller images for Interact and Item when the controller is the
			// primary input, and orange key labels when it is not.
			if (UseTouchControls)
			{
				ShowPopup("It is so noisy! You need to quiet things down.\n\n- Hold the arrow buttons to move left and right.\n- Use \"Interact\" to open doors, fridges, etc.\n- Use \"Item\" to pick up objects, drop them or\n   use the object you are carrying.\n\nThat's it! Experiment and have fun!",
				          new DialogInput()
				          {
				          	Text = "Continue",
				          	ButtonName = "ContinueOrBack",
				          	CloseOnInput = true
				          });
			}
			else
			{
				VerticalStack text1 = new VerticalStack();
				text1.Children.Add(new TextBlock("It is so noisy! You need to quiet things down."));
				// An empty element used as a vertical spacer three scaled pixels high.
				text1.Children.Add(new UIElement() { Height = PixGame.PixelScale * 3 });
				
				if (SupportsTouch)
				{
					text1.Children.Add(new TextBlock("Touch the screen or use the directional\ncontrols to move left and right."));
				}
				else
				{
					text1.Children.Add(new TextBlock("Use the directional controls to move left and right."));
				}
				
				text1.Children.Add(new UIElement() { Height = PixGame.PixelScale * 3 });
				
				HorizontalStack buttons1 = new HorizontalStack();
				
				if (InputManager.UseControllerAsPrimaryInput())
				{
					buttons1.Children.Add(new ImageElement(InputManager.GetInputImage("Interact"))
					                      {
						VerticalAlignment = EVerticalAlignment.Bottom,
						HorizontalPadding = PixGame.PixelScale * 2
					});
				}
				else
				{
					buttons1.Children.Add(new TextBlock("[x]")
					                      {
						TextColor = PixColor.Orange,
						VerticalAlignment = EVerticalAlignment.Bottom,
						HorizontalPadding = PixGame.PixelScale * 2
					});
				}

				buttons1.Children.Add(new TextBlock("Open doors, fridges, etc.")
				                      {
					VerticalAlignment = EVerticalAlignment.Bottom
				});
				
				text1.Children.Add(buttons1);
				
				HorizontalStack buttons2 = new HorizontalStack() { VerticalPadding = PixGame.PixelScale * 3 };
				
				if (InputManager.UseControllerAsPrimaryInput())
				{
					buttons2.Children.Add(new ImageElement(InputManager.GetInputImage("Item"))
					                      {
						VerticalAlignment = EVerticalAlignment.Bottom,
						HorizontalPadding = PixGame.PixelScale * 2
					});
				}
				else
				{
					buttons2.Children.Add(new TextBlock("[z]")
					                      {
						TextColor = PixColor.Orange,
						VerticalAlignment = EVerticalAlignment.Bottom,
						HorizontalPadding = PixGame.PixelScale * 2
					});
				}

				buttons2.Children.Add(new TextBlock("Pick up objects, drop them or\nuse the object you are carrying.")
				                      {
					VerticalAlignment = EVerticalAlignment.Bottom
				});
				
				text1.Children.Add(buttons2);
				
				text1.Children.Add(new TextBlock("That's it! Experiment and have fun!"));
				
				PixImage outlineImage = PixGame.Instance.GetImage("PopupOutlineNinePatch");
				
				ShowPopup(new InputDialog(outlineImage, text1,
				                            new DialogInput()
				                            {
				                            	Text = "Continue",
				                            	ButtonName = "ContinueOrBack",
				                            	CloseOnInput = true
				                            })
				            {
				              	// Closing goes through ClosePopup so the popup stack, the dock and
				              	// the counter stay in step.
				              	CloseAction = ClosePopup
				          });
			}
		}
		
		public void ShowGameOver()
		{
			ShowPopup(new EndOfGameDialog());
		}

		private void ShowExitConfirmation()
		{
			// "No" only closes; "Yes, Exit" calls Exit from the PurchaseGame button and waits for
			// release.
			ShowPopup("Are you sure you want to exit\nthe game?",
			          new DialogInput()
			          {
			          	Text = "No",
			          	ButtonName = "ContinueOrBack",
			          	CloseOnInput = true
			          },
			          new DialogInput()
			          {
			          	Text = "Yes, Exit",
			          	ButtonName = "PurchaseGame",
			          	Action = Exit,
			          	WaitForRelease = true
			          });
		}
		
		/// <summary>
		/// Gets the number of popups currently showing.
		/// </summary>
		/// <value>The number popups.</value>
		public int NumPopups
		{
			get
			{
				return numPopups;
			}
		}
		
		/// <summary>
		/// Adds the popup on top: it joins baseDock, becomes the active input element and is pushed
		/// on popups. Each call must be matched by one ClosePopup.
		/// </summary>
		public void ShowPopup(UIElement popup)
		{
			baseDock.Children.Add(popup);
			UserInterface.PushActiveInputElement(popup);
			UserInterface.NeedLayoutUpdate = true;
			popups.Push(popup);
			numPopups++;
		}
		
		/// <summary>
		/// Shows a message popup with buttons.
		/// </summary>
		/// <param name="text">The text of the popup.</param>
		/// <param name="inputs">The inputs to show.</param>
		public void ShowPopup(string text, params DialogInput[] inputs)
		{
			Popup popup = new Popup(text, inputs)
			{
				CloseAction = ClosePopup
			};

			ShowPopup(popup);
		}
		
		public void ClosePopup()
		{
			// An empty stack leaves everything unchanged, so extra calls do nothing.
			if (popups.Count > 0)
			{
				UserInterface.PopActiveInputElement();
				baseDock.Children.Remove(popups.Pop());
				numPopups--;
			}
		}
		
		/// <summary>
		/// Shows the popup when you can't go upstairs without purchasing.
		/// </summary>
		public bool ShowUpstairsUpsell(PixEntity entity)
		{
			// Both upsell methods pass their own message and the entity to ShowUpsell and return
			// its result.
			return ShowUpsell("Uh oh - you can't go upstairs", entity);
		}
		
		/// <summary>
		/// Shows the popup when you can't go downstairs without purchasing.
		/// </summary>
		public bool ShowDownstairsUpsell(PixEntity entity)
		{
			return ShowUpsell("Uh oh - you can't go downstairs", entity);
		}
	}
}
