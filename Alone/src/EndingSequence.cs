/*
 * Runs the closing sequence of the game. When added, it slowly fades the overlay toward opaque and
 * removes the player. Each update then advances a two-step scripted sequence. The first step only
 * waits, and the second clears the scene down to this object, adds the scrolling credits on a
 * black background and resets the camera and the overlay. Once the overlay is fully opaque, global
 * depth sorting is suppressed.
 */
using PixelEngine;

namespace Alone
{
	public class EndingSequence:PixObject
	{
		ScrollingCredits credits;
		ScriptedSequence endSequence;

		public EndingSequence()
		{
			credits=new ScrollingCredits()
			{
				Credits=new string[]
				{
					"Quiet, Please!",
					"","",
					"A Brarafen Software Game",
					"http://BrarafenSoftware.example",
					"Twitter: @BrarafenSoft",
					"","",
					"Programming, Art, Sound:",
					"",
					" Sam Porter",
					"","",
					"Game Design:",
					"",
					" Sam Porter",
					" Jane Holloway",
					"","",
					"Playtesting:",
					"",
					" Jane Holloway",
					" Tom Baxter",
					" Luke Fenwick",
					" Bright Lantern",
					" Paper Kite Games",
					" Blue Teapot Games",
					" Nils Berg",
					" Quartz Hill Software",
					" Playfield",
					" Peter Vos",
					" Carl Dunmore",
					"","",
					"Font:","",
					" Leo R Santos","","",
					"Thanks to the following","freesound.org users:","",
					" soundfan01",
					" soundfan02",
					" soundfan03",
					" soundfan04",
					" soundfan05",
					" soundfan06",
					" soundfan07",
					" soundfan08",
					" soundfan09",
					" soundfan10",
					" soundfan11",
					" soundfan12",
					" soundfan13",
					" soundfan14",
					" soundfan15",
					" soundfan16",
					" soundfan17",
					" soundfan18",
					" soundfan19",
					" soundfan20",
					" soundfan21",
					" soundfan22",
					" soundfan23",
				},
			};

			endSequence=new ScriptedSequence();
			endSequence.Steps=new SequenceStep[]
			{
				new SequenceStep()
				{
					// A pure wait that gives the fade started in AddedToGame time to cover the
					// screen before the scene is swapped.
					StepLengthSeconds=4.5f,
				},
				new SequenceStep()
				{
					StartAction=()=>
					{
						AloneGame.Instance.InCredits=true;

						AloneGame.Instance.CameraY=AloneGame.Instance.CameraX=0;
						// Every object except this one is removed, so the sequence keeps being
						// updated; the credits are added after the purge so they survive it.
						AloneGame.Instance.RemoveAllObjectsExcept(this);
						AloneGame.Instance.AddObject(credits);

						// Both overlay values are zeroed together, so the credits show at once
						// instead of fading in.
						AloneGame.Instance.CurrentOverlayAlpha=AloneGame.Instance.DesiredOverlayAlpha=0;
						AloneGame.Instance.BackgroundColor=PixColor.Black;
					},
				},
			};
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			AloneGame.Instance.FadeSpeed=0.25f;
			AloneGame.Instance.DesiredOverlayAlpha=1;
			AloneGame.Instance.RemoveObject(AloneGame.Instance.Player);
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// An exact float comparison, so suppression turns on only once the overlay reaches
			// exactly 1; nothing here turns it back off.
			if(AloneGame.Instance.CurrentOverlayAlpha==1)
			{
				PixGame.SuppressDepthSort=true;
			}

			endSequence.Update(secondsElapsed);
		}
	}
}
