/*
 * Runs a TV that plays looping channel sounds, or static once broken. It counts as on exactly
 * while it holds a sound instance. ChangeChannel is the single path to switching on: it picks a
 * channel different from the last one, resumes that channel's cached sound or starts a new one,
 * and sets the volume, animation and click. Switching off pauses channel sounds so they resume
 * later, and when Dad is awake it sets his ChangeChannelSeconds. Each frame the volume follows the
 * room's volume.
 */
using AdventureLib;
using PixelEngine;
using System;
using System.Collections.Generic;

namespace Alone
{
    public class TV : InteractableEntity
    {
        private PixSoundInstance tvSound;
        /// <summary>
        /// Shared by every TV, with three channels of equal weight.
        /// </summary>
        static RandomBucket<string> channelBucket = new RandomBucket<string>(PixGameBase.Random).Add("TVNews",1).Add("TVSitcom",1).Add("TVAd",1);
        /// <summary>
        /// Per-TV cache of channel sounds, so a channel paused earlier resumes instead of starting
        /// over.
        /// </summary>
        Dictionary<string, PixSoundInstance> channelSounds = new Dictionary<string, PixSoundInstance>();
        string lastChannel;

        bool broken;
        Dad dad;

        public bool Broken
        {
            get { return broken; }
            private set { broken = value; }
        }

        public Dad Dad
        {
            get { return dad; }
            set { dad = value; }
        }

        public bool On
        {
            // A null sound means off, so every path that switches on must assign tvSound.
            get { return tvSound != null; }
            set
            {
                if (tvSound != null) // It's currently on -- turn it off.
                {
                    // Static is made anew at each switch-on, so only channel sounds are kept.
                    if (Broken)
                        tvSound.Stop();
                    else
                        tvSound.Pause();
                    tvSound = null;

                    PixGame.Instance.PlaySound("Click", Room.Volume);

                    Animation.PlaySequence("Off");

                    if (!Dad.Sleeping)
                    {
                        Dad.ChangeChannelSeconds = .8f;
                    }
                }
                else  // It's currently off -- turn it on
                {
                    // Turning on always goes through ChangeChannel, so each switch-on may land on
                    // a different channel.
                    ChangeChannel();
                }
            }
        }

        public override string ActionString
        {
            get { return On ? "Turn TV Off" : "Turn TV On"; }
        }

        public TV ()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("TV"), 11 * PixGame.PixelScale, 14 * PixGame.PixelScale);
            Animation.AddSequence("Play", new int[] { 0, 2, 1, 2, 1, 2, 0, 1, 2 }, 3, true);
            Animation.AddSequence("Off", new int[]{2});
            Broken = false;
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);
            On = !On;
        }

        public override void AddedToGame ()
        {
 	        base.AddedToGame ();
            // A TV starts playing as soon as it is added to the game.
            ChangeChannel();
        }

        public void Break()
        {
            Broken = true;
            // A TV that is off stays silent after breaking and gets static at its next switch-on.
            // A TV that is on moves straight to static.
            if (tvSound != null)
            {
                tvSound.Stop();
                ChangeChannel();
            }
        }

        public void ChangeChannel()
        {
            if (tvSound != null)
            {
                if (Broken)
                {
                    tvSound.Stop();
                }
                else
                {
                    tvSound.Pause();
                }
            }

            if (Broken)
            {
                tvSound = PixGame.Instance.StartSound("Static", true);
            }
            else
            {
                String nextChannel;

                // The draw repeats until it differs from the last channel. With three equal
                // weights, each draw ends the loop two times in three.
                do
                {
                    nextChannel = channelBucket.Choose();
                } while (nextChannel == lastChannel);

                lastChannel = nextChannel;

                // A channel heard before reuses its paused instance. A new one is started looping
                // and stored.
                if (channelSounds.ContainsKey(nextChannel))
                {
                    tvSound = channelSounds[nextChannel];
                    tvSound.Resume();
                }
                else
                {
                    tvSound = PixGame.Instance.StartSound(nextChannel, true);
                    channelSounds[nextChannel] = tvSound;
                }
            }

            tvSound.SetVolume(Room.Volume);
            Animation.PlaySequence("Play");
            PixGame.Instance.PlaySound("Click", Room.Volume);
        }

        public override void Update(float secondElapsed)
        {
            base.Update(secondElapsed);

            if (tvSound != null)
            {
                // The volume is refreshed each frame, so the sound follows any change in
                // Room.Volume while it plays.
                tvSound.SetVolume(Room.Volume);
            }
        }
    }
}
