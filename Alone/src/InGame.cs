/*
 * Runs the main play state: the constructor sets up falling snow and the snowball burst, and Start
 * either shows the intro once or builds the world and begins play at once. StartGame creates the
 * player, seeds snow, registers every room and links them with doors and stairs, scatters clouds,
 * and selects FrontYard. ReallyStartGame depends on StartGame having run, because it uses the new
 * Player and the Bedroom room. EndGame hides the controls and adds the ending sequence. Snow uses
 * its own particle system, so Update and DrawImages advance and draw it after the base work.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Alone
{
    public class InGame : AdventureGameState
    {
        public bool InCredits { get; set; }
        
        /// <summary>
        /// Hides the base Instance with an "as" cast, so it yields null when the current state is
        /// not an InGame.
        /// </summary>
        public static new InGame Instance
        {
            get
            {
                return AdventureGameState.Instance as InGame;
            }
        }

        /// <summary>
        /// Typed view of the base Player; the getter gives null if the base player is not an
        /// AlonePlayer, and only this class or subclasses can replace it.
        /// </summary>
        public new AlonePlayer Player
        {
            get
            {
                return base.Player as AlonePlayer;
            }
            protected set
            {
                base.Player = value;
            }
        }

        /// <summary>
        /// The getter returns this same list, so callers add to and read one shared collection.
        /// </summary>
        private List<Kitten> kittens = new List<Kitten>();
        public List<Kitten> Kittens
        {
            get { return kittens; }
        }

        /// <summary>
        /// Set on the first Start so that every later Start skips the intro and builds the world
        /// directly.
        /// </summary>
        private bool showedIntro = false;
        private IntroSequence introSequence;
        private EndingSequence endingSequence;

        public PixelParticleSystem SnowParticleSystem { get; private set; }

        public SimplePhysicsParticle SnowballParticle { get; private set; }

        public InGame()
        {
            // Snow gets its own 256-capacity system rather than the shared particle system, which
            // is why Update and DrawImages handle it here.
            SnowParticleSystem = new PixelParticleSystem(PixGame.PixelScale, 256);
            // Kept as a property because Snowball.Explode sets BaseY on this shared template
            // before each burst; spread and gravity scale with PixelScale.
            SnowballParticle = new SimplePhysicsParticle { Duration = 1.0f, DurationRand = 0.3f, DX = 0, DY = 0, VelocityRand = 20 * PixGame.PixelScale, Gravity = 90 * PixGame.PixelScale, Fade = true };
            // Registers the template under "Snowball", the name Snowball.Explode emits.
            PixelParticleSystem.AddParticleType("Snowball", SnowballParticle);
            SnowParticleSystem.AddParticleType("Snow", new SnowParticle { Depth = 0.99f, DriftDelta = PixGame.PixelScale * 2 });

            // Both sequences are created once and reused; Start adds the intro and EndGame adds
            // the ending.
            introSequence = new IntroSequence();
            endingSequence = new EndingSequence();
        }

        public override void Start()
        {
            base.Start();

            if (!showedIntro)
            {
                showedIntro = true;
                // Hides the control dock and menu button while the intro plays; each may be null,
                // hence the checks.
                if (inputButtonDock != null) inputButtonDock.Visible = false;
                if (menuButton != null) menuButton.Visible = false;
                PixGame.Instance.AddObject(introSequence);
            }
            else
            {
                // On later starts no intro runs, so both setup steps happen back to back.
                StartGame();
                ReallyStartGame();
            }
        }

        public void StartGame()
        {
            // Each call makes a fresh player, so calling this twice replaces the earlier one.
            Player = new AlonePlayer();

            // Seeds 100 snowflakes at random points inside the current view so the screen is not
            // empty when play begins.
            for (int i = 0; i < 100; i++)
                SnowParticleSystem.Emit("Snow",
                    scene.CameraX + PixGame.Random.Next(PixGame.Instance.ScreenWidth),
                    scene.CameraY + PixGame.Random.Next(PixGame.Instance.ScreenHeight),
                    0, PixColor.White
                 );

            var frontStreet = new FrontStreet();
            // Each room is registered under a key that GetRoom looks up later, for example
            // "Bedroom" in ReallyStartGame.
            AddRoom("FrontStreet", frontStreet);
            AddRoom("LeftStreet", new Room("HouseFront", -Room.RoomWidth * 3, 0, "LeftStreet"));

            var frontYard = new FrontYard();
            AddRoom("FrontYard", frontYard);

            var livingRoom = new LivingRoom();
            AddRoom("LivingRoom", livingRoom);
            // Side door linking the front yard and living room, with an extra offset of 2 scaled
            // pixels.
            AddSideDoor(new SideDoor(), frontYard, livingRoom, PixGame.PixelScale * 2, 0);

            var kitchen = new Kitchen();
            AddRoom("Kitchen", kitchen);
            AddSideDoor(new SideDoor(), livingRoom, kitchen);

            var hallway = new Hallway();
            AddRoom("Hallway", hallway);
            // Stairs join kitchen and hallway: up at 11 scaled pixels in the kitchen, down at 25
            // in the hallway.
            AddDoor(kitchen, new StairsUp(), PixGame.PixelScale * 11, 0, hallway, new StairsDown(), PixGame.PixelScale * 25, 0, "Ladder");
            
            var diningRoom = new DiningRoom();
            AddRoom("DiningRoom", diningRoom);
            AddSideDoor(new SideDoor(), kitchen, diningRoom);

            var roofRight = new RoofRight();
            AddRoom("RoofRight", roofRight);
            var roofLeft = new RoofLeft();
            AddRoom("RoofLeft", roofLeft);

            var porch = new Porch();
            AddRoom("Porch", porch);
            AddDoorToFlipside(livingRoom, new Door(), PixGame.PixelScale * 100, 0, porch, new Door(), "OpenDoor");

            var garage = new Garage();
            AddRoom("Garage", garage);
            // In trial mode this door's OpenAction shows the upsell message; in the full game
            // OpenAction stays null. The same pattern is used for the brother's and parents'
            // bedroom doors.
            AddSideDoor(new SideDoor { OpenAction = PixGame.Instance.IsTrialMode ? new Func<PixEntity, bool>(Instance.ShowUpsell) : null }, garage, porch);

            var backyard = new Backyard();
            AddRoom("Backyard", backyard);

            var bedroom = new Bedroom();
            AddRoom("Bedroom", bedroom);
            AddSideDoor(new SideDoor(), bedroom, hallway);
            
            var bedroomBrother = new BedroomBrother();
            AddRoom("BedroomBrother", bedroomBrother);
            AddDoorToFlipside(hallway, new Door { OpenAction = PixGame.Instance.IsTrialMode ? new Func<PixEntity, bool>(Instance.ShowUpsell) : null }, PixGame.PixelScale * 45, 0, bedroomBrother, new Door(), "OpenDoor");
            var brother = new Brother();
            brother.Room = bedroomBrother;
            // The brother stands 40 scaled pixels into his room, and subtracting his height puts
            // his feet on FloorMid.
            brother.X = bedroomBrother.StartX + PixGame.PixelScale * 40;
            brother.Y = bedroomBrother.FloorMid - brother.Height;
            scene.AddObject(brother);

            var bedroomParents = new BedroomParents();
            AddRoom("BedroomParents", bedroomParents);
            AddSideDoor(new SideDoor { OpenAction = PixGame.Instance.IsTrialMode ? new Func<PixEntity, bool>(Instance.ShowUpsell) : null }, hallway, bedroomParents);

            var wallOutsideBack = new WallOutsideBack();
            AddRoom("WallOutsideBack", wallOutsideBack);
            // Rooms built from HouseBack sit at Y offsets from -10000 downward, far from the
            // HouseFront rooms at Y 0 or RoomHeight.
            AddRoom("WallOutsideFront", new Room("HouseBack", 0, -10000 - Room.RoomHeight, "HouseWallFront"));

            AddRoom("FrontFromBehind", new Room("HouseBack", Room.RoomWidth, -10000, "FrontYard"));

            AddRoom("RoofOutsideBack", new Room("HouseBack", -Room.RoomWidth, -10000 - Room.RoomHeight * 2, "RoofOutsideBack"));
            AddRoom("RoofOutsideFront", new Room("HouseBack", 0, -10000 - Room.RoomHeight * 2, "RoofOutsideFront"));

            var backRoomFront = new BackRoomFront();
            AddRoom("BackRoomFront", backRoomFront);
            AddSideDoor(new SideDoor(), diningRoom, backRoomFront);

            AddRoom("BackerYardFront", new Room("HouseFront", Room.RoomWidth * 4, 0, "FrontYard"));
            AddRoom("BackerYardUnderground", new Room("HouseFront", Room.RoomWidth * 4, Room.RoomHeight, "Underground"));

            var backRoomBack = new BackRoomBack();
            AddRoom("BackRoomBack", backRoomBack);
            AddRoom("BackerYardBack", new Room("HouseBack", -Room.RoomWidth * 4, -10000, "FrontYard"));
            AddDoorToFlipside(backRoomFront, new Door(), PixGame.PixelScale * 10, 0, backRoomBack, new Door(), "OpenDoor");
            var backRoomBasement = new BackRoomBasement();
            AddRoom("BackRoomBasement", backRoomBasement);
            // Stairs go down from the front back room at 30 scaled pixels to the basement at 10.
            AddDoor(backRoomFront, new StairsDown(), PixGame.PixelScale * 30, 0, backRoomBasement, new StairsUp(), PixGame.PixelScale * 10, 0, "Ladder");
            
            var laundryRoom = new LaundryRoom();
            AddRoom("LaundryRoom", laundryRoom);
            AddSideDoor(new SideDoor(), laundryRoom, backRoomBasement);

            AddRoom("Underground", new Room("HouseFront", Room.RoomWidth, Room.RoomHeight, "Underground"));

            // Clouds
            float left = frontStreet.StartX - Room.RoomWidth;
            // Clouds cover from one room width left of the front street to one room width past the
            // dining room's end.
            float right = diningRoom.EndX + Room.RoomWidth;
            float x = left;
            float depth = 0.99f;
            // Steps across the span, placing one cloud per pass; each step is RoomWidth × (0.5 +
            // Next() × 0.5), so Next() = 0.4 moves 0.7 room widths.
            while (x < right)
            {
                var cloud = new Cloud();
                cloud.Depth = depth;
                cloud.X = x;
                // MinX and MaxX give every cloud the same span bounds.
                cloud.MinX = left;
                cloud.MaxX = right;
                // Height comes from a random offset in scaled pixels; Next(20) = 5 gives -10 ×
                // PixelScale.
                cloud.Y = (-15 + PixGame.Random.Next(20)) * PixGame.PixelScale;
                // Speed is 2 plus a random part scaled by 2.5 × PixelScale.
                cloud.DX = 2 + PixGame.Random.Next() * 2.5f * PixGame.PixelScale;
                scene.AddObject(cloud);

                x += Room.RoomWidth * (0.5f + PixGame.Random.Next() * 0.5f);

                // Starting at 0.99, each cloud gets a slightly larger depth, so no two clouds
                // share one.
                depth += 0.0001f;
            }

            // FrontYard is current when setup ends; ReallyStartGame later switches to the Bedroom.
            SetRoom(GetRoom("FrontYard"));
        }

        /// <summary>
        /// Must follow StartGame, which creates Player and the Bedroom room used here.
        /// </summary>
        public void ReallyStartGame()
        {
            FadeIn(1);

            scene.RemoveObject(introSequence);
            scene.CameraDY = 0;
            scene.AddObject(Player);
            Player.Room = GetRoom("Bedroom");
            SetRoom(Player.Room);
            // The player starts 85 scaled pixels into the bedroom, with feet on the floor line.
            Player.X = CurrentRoom.StartX + PixGame.PixelScale * 85;
            Player.Y = CurrentRoom.FloorMid - Player.Height;
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            CameraFocusEntity = Player;
            // Together with the UpdateCamera call below, the view jumps straight to the player
            // rather than moving there.
            MoveCameraInstantly = true;
            if (inputButtonDock != null) inputButtonDock.Visible = true;
            if (menuButton != null) menuButton.Visible = true;
            UpdateCamera();
        }

        public void StopGame()
        {
            // Clears pressed input so a held button does not carry over.
            PixGame.InputManager.ClearPressed();
        }

        /// <summary>
        /// Removes camera focus and hides the controls before the ending sequence is added to the
        /// scene.
        /// </summary>
        public void EndGame()
        {
            StopGame();
            if (inputButtonDock != null) inputButtonDock.Visible = false;
            if (menuButton != null) menuButton.Visible = false;
            CameraFocusEntity = null;
            scene.AddObject(endingSequence);
        }

        /// <summary>
        /// Both overloads pass a fixed message to the base ShowUpsell and return its bool, which
        /// fits the Func&lt;PixEntity, bool&gt; type used for door OpenAction.
        /// </summary>
        public bool ShowDownstairsUpsell(PixEntity entity)
        {
            return ShowUpsell(entity, "Uh oh - you can't go downstairs");
        }

        public bool ShowUpsell(PixEntity entity)
        {
            return ShowUpsell(entity, "Uh oh - you can't go in there");
        }

        public void ShowGameOver()
        {
            ShowPopup(new EndOfGameDialog());
        }

        /// <summary>
        /// Snow advances after the base update.
        /// </summary>
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            SnowParticleSystem.Update(secondsElapsed);
        }

        /// <summary>
        /// Snow is drawn after the base images.
        /// </summary>
        public override void DrawImages()
        {
            base.DrawImages();

            SnowParticleSystem.Draw();
        }
    }
}
