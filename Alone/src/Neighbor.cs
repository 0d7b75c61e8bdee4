/*
 * Drives a neighbor who walks a lawnmower back and forth across the room and turns near each end.
 * He can also be sent right to the sprinkler and then comes back to the mower. Mowing, walking and
 * standing are told apart by the Mowing flag and the current animation name; the "Stand" sequence,
 * set when the mower is off, freezes Update. AddedToGame creates the lawnmower and has to run
 * before Update, and Sprinkler has to be assigned before the walking branch reads it.
 */
using System.Linq;
using PixelEngine ;
using AdventureLib ;
namespace Alone
{
    /// <summary>Mows the lawn.</summary>
    public class Neighbor : Speaker
    {
        /// <summary>Speed when mowing.</summary>
        private float MowSpeed;

        /// <summary>Speed when walking.</summary>
        private float WalkSpeed;

        /// <summary>Lawnmower.</summary>
        private Lawnmower lawnmower;

        /// <summary>Lawnmower.</summary>
        public Lawnmower Lawnmower
        {
            get { return lawnmower; }
            private set { lawnmower = value; }
        }

        /// <summary>Sprinkler.</summary>
        private Sprinkler sprinkler;

        /// <summary>Sprinkler.</summary>
        public Sprinkler Sprinkler
        {
            get { return sprinkler; }
            set { sprinkler = value; }
        }

        /// <summary>Mowing.</summary>
        private bool mowing;

        /// <summary>Mowing.</summary>
        public bool Mowing
        {
            get { return mowing;  }
            private set {    mowing = value; }
        }

        /// <summary>Constructor.</summary>
        public Neighbor()
        {
            // Physics
            MowSpeed = PixGame.PixelScale * 6;
            // Walking speed is 15 scaled pixels against 6 for mowing.
            WalkSpeed = PixGame.PixelScale * 15;

            // Graphics
            Animation = new PixAnimation(PixGame.Instance.GetImage("Neighbor"), 8*PixGame.PixelScale, 19*PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] {0}, 0f, false);
            Animation.AddSequence("MowLeft", new int[] {0, 1}, 6f, true);
            Animation.AddSequence("MowRight", new int[] {2, 3}, 6f, true);
            Animation.AddSequence("WalkLeft", new int[] {4, 5}, 6f, true);
            Animation.AddSequence("WalkRight", new int[] {6, 7}, 6f, true);

            // Depth
            Depth = 0.93f;
            }

            /// <summary>Added to game.</summary>
        public override void AddedToGame()
        {
            base.AddedToGame();

            // Lawnmower
            Lawnmower = new Lawnmower();
            // The mower gets a back reference, and its Y is set so that its bottom edge lines up
            // with the neighbor's.
            Lawnmower.Neighbor = this;
            Lawnmower.Y = Y + (Height - Lawnmower.Height);
            // MowLeft runs before UpdateLawnmower so that DX already holds the direction deciding
            // which side the mower goes on; if the mower is off he swears instead, DX stays 0 and
            // the mower is placed on his right.
            MowLeft();
            UpdateLawnmower();
            Room.AddObject(Lawnmower);
            }

            /// <summary>Swears.</summary>
        private void Swear()
        {
            // Stops him and plays "Stand", after which Update does nothing until something changes
            // the sequence; within this class only Sprinkle does.
            base.SayText("#&*@$!", 2f);
            DX = 0;
            Animation.PlaySequence("Stand");
            }

        /// <summary>Mow left.</summary>
        private void MowLeft()
        {
            // Mowing needs the mower switched on; otherwise he swears, and Mowing keeps whatever
            // value it had.
            if (Lawnmower.On == false)
            {
                Swear();
                }
            else
            {
                Mowing = true;
                DX = -MowSpeed;
                Animation.PlaySequence("MowLeft");
                // The mower's sequence is kept in step because the walking branch later reads it
                // back to tell which side of him the mower was left on.
                Lawnmower.Animation.PlaySequence("MowLeft");
                }
        }

        /// <summary>Mow right.</summary>
        private void MowRight()
        {
            if (Lawnmower.On == false)
            {
                Swear();
                }
            else
            {
                Mowing = true;
                DX =  MowSpeed;
                Animation.PlaySequence("MowRight");
                Lawnmower.Animation.PlaySequence("MowRight");
                }
        }

        /// <summary>Walk left.</summary>
        private void WalkLeft()
        {
            DX = -WalkSpeed;
            Animation.PlaySequence("WalkLeft");
            // Clearing Mowing sends Update into its walking branch.
            Mowing = false ;
            }

        /// <summary>Walk right.</summary>
        private void WalkRight()
        {
            DX = +WalkSpeed;
            Animation.PlaySequence("WalkRight");
            Mowing = false ;
            }

        /// <summary>Start the sprinkler.</summary>
        public void Sprinkle()
        {
            // Only starts the walk to the right; the walking branch in Update switches the
            // sprinkler off once he passes it.
            WalkRight();
            }

        /// <summary>Update lawnmower.</summary>
        private void UpdateLawnmower()
        {
            // The mower sits ahead of him: left of his X when DX is negative, otherwise against
            // his right edge, so a DX of 0 puts it on the right.
            if (DX < 0)
            {
                Lawnmower.X = X - Lawnmower.Width;
                }
            else
            {
                Lawnmower.X = X + Width;
                }
            }

        /// <summary>Update.</summary>
        public override void Update(float secondsElapsed)
        {
            // From parent
            base.Update(secondsElapsed);

            // If speaking
            if (Animation.CurrentSequence.Name == "Stand")
            {
                // Nothing
                }

            // Mowing
            else if (Mowing)
            {
                // Turnaround compares his X with a 20 scaled-pixel margin on the left and a 60
                // scaled-pixel margin on the right; if the mower is off, the turn fails and he
                // stops to swear.
                if (X < Room.StartX + PixGame.PixelScale*20)
                {
                    MowRight();
                    }
                else if (X > Room.EndX - PixGame.PixelScale*60)
                {
                    MowLeft();
                    }
                // Runs on every mowing frame so the mower follows him, including the frame on
                // which he turns.
                UpdateLawnmower();
                }

            // Walking
            else
            {
                // Exit stage left
                if (Sprinkler.On == false && Animation.CurrentSequence.Name != "WalkLeft")
                {
                    // With the sprinkler off he always heads left, so the block below only decides
                    // where he stops and starts mowing.
                    WalkLeft();
                    }

                // Exit stage left
                if (Sprinkler.On == false)
                {
                    // Moving away from the lawnmower?
                    if (Lawnmower.Animation.CurrentSequence.Name == "MowLeft")
                    {
                        // The mower last faced left, so it lies to his left; when his X reaches
                        // its right edge, he is snapped against it and mows left again.
                        if (X < Lawnmower.X + Lawnmower.Width)
                        {
                            X = Lawnmower.X + Lawnmower.Width;
                            MowLeft();
                            }
                        }
                    else
                    {
                        // The mower last faced right; he walks on until his right edge passes its
                        // left edge, then is snapped back to stand just left of it, and MowRight
                        // puts the mower at X + Width, its same place.
                        if (X < Lawnmower.X - Width)
                        {
                            X = Lawnmower.X - Width;
                            MowRight();
                            }
                        }
                    }

                // Exit stage right
                else if (X > Sprinkler.X)
                {
                    // Passing the sprinkler turns it off, and the player's context is refreshed
                    // right after that change; on the next frame the sprinkler-off path leads him
                    // back to the mower.
                    Sprinkler.On = false;
                    AloneGame.Instance.Player.UpdateContext();
                    WalkLeft();
                    }
                }
        }
    }
}
