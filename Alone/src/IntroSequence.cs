/*
 * Plays the title intro. A centred school bus with two tires, a girl and six kids is shown inside
 * a letterbox, with a looping bus sound whose volume follows how clear the overlay is. Update
 * advances a scripted timeline: fade in, the girl opens the window and sighs, fade out, the bus
 * stops, then the scene is purged, fade-in credits play, and the state switches to InGame. While
 * the bus phase lasts, the camera bobs vertically by easing toward random targets. Input can skip
 * straight to InGame at any point.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Alone
{
	public class IntroSequence:PixObject
	{
		private ScriptedSequence introSequence;
		PixDrawable schoolBus;
		GirlOnBus girlOnBus;
		bool doBus=true;
		bool pressStartVisible=false;

		PixSoundInstance busSound=null;
		float desiredX;
		float desiredY;
		float currentX;
		float currentY;

		private FadeCredits introCredits;
		PixText pressStartText;

		public IntroSequence()
		{
			introSequence=new ScriptedSequence();
			introSequence.Steps=new SequenceStep[]
			{
				new SequenceStep()
				{
					// One second on the fully covered black screen before anything moves.
					StepLengthSeconds=1,
				},
				new SequenceStep()
				{
					StepLengthSeconds=10,
					StartAction=()=>
					{
						// Starts the fade that reveals the bus; the step then holds for ten
						// seconds.
						AloneGame.Instance.Fade(1,0,0.6f);
					},
				},
				new SequenceStep()
				{
					StepLengthSeconds=1,
					StartAction=()=>
					{
						girlOnBus.Animation.PlaySequence("StartOpen");
					},
				},
				new SequenceStep()
				{
					StepLengthSeconds=3,
					StartAction=()=>
					{
						girlOnBus.Animation.PlaySequence("EndOpen");
						AloneGame.Instance.PlaySound("OpenWindow");
					},
				},
				new SequenceStep()
				{
					StepLengthSeconds=3,
					StartAction=()=>
					{
						girlOnBus.SayText("<sigh>",2);
					},
				},
				new SequenceStep()
				{
					StepLengthSeconds=1.5f,
					StartAction=()=>
					{
						pressStartVisible=false;
						AloneGame.Instance.RemoveObject(pressStartText);
						// Starts covering the screen again ahead of the bus stopping.
						AloneGame.Instance.Fade(1.0f,0.6f);
					}
				},
				new SequenceStep()
				{
					StepLengthSeconds=5,
					StartAction=()=>
					{
						// Nulling the sound makes both the volume tracking in Update and the
						// cleanup in RemovedFromGame skip it from now on.
						busSound.Stop();
						busSound=null;
						AloneGame.Instance.PlaySound("BusStop");
					},
				},
				new SequenceStep()
				{
					StartAction=()=>
					{
						// Ends the camera bob and volume tracking before the scene is purged.
						doBus=false;
						AloneGame.Instance.RemoveAllObjectsExcept(this);
						AloneGame.Instance.CurrentOverlayAlpha=AloneGame.Instance.DesiredOverlayAlpha=0;
						// This step has no length; it ends only when the FinishCheck reports that
						// the credits are finished.
						AloneGame.Instance.AddObject(introCredits);
					},
					FinishCheck=(ss)=>{ return introCredits.Finished; }
				},
				new SequenceStep()
				{
					StartAction=()=>
					{
						AloneGame.Instance.SetGameState("InGame");
					},
				},
			};

			pressStartText=new PixText()
			{
				Font=AloneGame.Instance.GetFont("LargeFont"),
				Text="Press Start",
			};

			// Centred horizontally and placed at 60% of the screen height.
			pressStartText.X=(AloneGame.Instance.ScreenWidth-pressStartText.Width)/2;
			pressStartText.Y=AloneGame.Instance.ScreenHeight*0.6f;

			schoolBus=new PixDrawable()
			{
				Image=AloneGame.Instance.GetImage("Schoolbus"),
				Depth=0.6f,
				Scale=PixGame.PixelScale,
			};

			girlOnBus=new GirlOnBus();

			introCredits=new FadeCredits()
			{
				Credits=new string[]
				{
					"Quiet, Please!",
					"A Brarafen Software Game",
				},
			};
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			pressStartVisible=false;

			// The bus is centred on screen, and every other piece of the scene is positioned as a
			// scaled-pixel offset from these coordinates.
			float busX=(AloneGame.Instance.ScreenWidth-schoolBus.Width)/2;
			float busY=(AloneGame.Instance.ScreenHeight-schoolBus.Height)/2;

			schoolBus.X=busX;
			schoolBus.Y=busY;

			AloneGame.Instance.BackgroundColor=PixColor.Black;
			AloneGame.Instance.AddObject(schoolBus);

			BusTire tire=new BusTire();
			tire.X=busX+PixGame.PixelScale*23;
			tire.Y=busY+PixGame.PixelScale*63;
			AloneGame.Instance.AddObject(tire);

			tire=new BusTire();
			tire.X=busX+PixGame.PixelScale*117;
			tire.Y=busY+PixGame.PixelScale*63;
			AloneGame.Instance.AddObject(tire);

			// Started silent; Update raises the volume as the overlay clears.
			busSound=AloneGame.Instance.StartSound("Bus",true,0);
			busSound.SetVolume(0);

			desiredY=0;

			girlOnBus.X=busX+PixGame.PixelScale*63;
			girlOnBus.Y=busY+PixGame.PixelScale*14;
			girlOnBus.Animation.PlaySequence("Sit");
			AloneGame.Instance.AddObject(girlOnBus);

			KidOnBus kidOnBus=new KidOnBus();
			kidOnBus.X=busX+PixGame.PixelScale*-3;
			kidOnBus.Y=busY+PixGame.PixelScale*14;
			kidOnBus.Animation.PlaySequence("Kid0");
			AloneGame.Instance.AddObject(kidOnBus);

			kidOnBus=new KidOnBus();
			kidOnBus.X=busX+PixGame.PixelScale*19;
			kidOnBus.Y=busY+PixGame.PixelScale*14;
			kidOnBus.Animation.PlaySequence("Kid1");
			AloneGame.Instance.AddObject(kidOnBus);

			kidOnBus=new KidOnBus();
			kidOnBus.X=busX+PixGame.PixelScale*41;
			kidOnBus.Y=busY+PixGame.PixelScale*14;
			kidOnBus.Animation.PlaySequence("Kid2");
			AloneGame.Instance.AddObject(kidOnBus);

			kidOnBus=new KidOnBus();
			kidOnBus.X=busX+PixGame.PixelScale*85;
			kidOnBus.Y=busY+PixGame.PixelScale*14;
			kidOnBus.Animation.PlaySequence("Kid3");
			AloneGame.Instance.AddObject(kidOnBus);

			kidOnBus=new KidOnBus();
			kidOnBus.X=busX+PixGame.PixelScale*107;
			kidOnBus.Y=busY+PixGame.PixelScale*14;
			kidOnBus.Animation.PlaySequence("Kid4");
			AloneGame.Instance.AddObject(kidOnBus);

			kidOnBus=new KidOnBus();
			kidOnBus.X=busX+PixGame.PixelScale*129;
			kidOnBus.Y=busY+PixGame.PixelScale*14;
			kidOnBus.Animation.PlaySequence("Kid5");
			AloneGame.Instance.AddObject(kidOnBus);

			currentX=0;
			// desiredY starts at 0 while currentY starts at a random offset, so the first frames
			// ease the camera back toward zero.
			currentY=PixGame.Random.Next()*PixGame.PixelScale*2.0f;
			doBus=true;

			// The letterbox window matches the bus rectangle but is two scaled pixels shorter,
			// trimming its bottom; the int casts are needed because Rectangle takes integers.
			AloneGame.Instance.LetterBox.SetVisibleArea(new Microsoft.Xna.Framework.Rectangle((AloneGame.Instance.ScreenWidth-(int)schoolBus.Width)/2,(AloneGame.Instance.ScreenHeight-(int)schoolBus.Height)/2,(int)schoolBus.Width,(int)schoolBus.Height-(PixGame.PixelScale*2)));
			AloneGame.Instance.LetterBox.Visible=true;
			// The screen starts fully covered, so the first scripted fade reveals the scene.
			AloneGame.Instance.CurrentOverlayAlpha=AloneGame.Instance.DesiredOverlayAlpha=1;
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			// Guarded because the bus-stop step may already have stopped and nulled the sound.
			if(busSound!=null)
			{
				busSound.Stop();
				busSound=null;
			}
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			// On touch platforms only the Interrupt input skips; elsewhere any initial input skips
			// while the press-start flag is clear.
			if(PixGame.SupportsTouch)
			{
				if(PixGame.InputManager.WasClicked("Interrupt"))
				{
					AloneGame.Instance.SetGameState("InGame");
					// Returning here means the sequence is not advanced after the state has
					// changed.
					return;
				}
			}
			else
			{
				if(!pressStartVisible && PixGame.InputManager.GetInitialInput(true,true))
				{
					AloneGame.Instance.SetGameState("InGame");
					return;
				}
			}

			introSequence.Update(secondsElapsed);

			if(doBus)
			{
				if(busSound!=null)
				{
					// Volume is the inverse of overlay alpha, so an alpha of 0.75 gives a volume
					// of 0.25.
					busSound.SetVolume(1.0f-AloneGame.Instance.CurrentOverlayAlpha);
				}

				// A new target is drawn only when Next() falls below 0.05, so the target changes
				// occasionally rather than on every frame.
				if(PixGame.Random.Next()<0.05f)
				{
					desiredY=PixGame.Random.Next()*PixGame.PixelScale*2.0f;
				}

				// Each frame closes 4% of the remaining gap; from 0 toward 8, the first step
				// reaches 0.32.
				currentY=PixUtil.Lerp(currentY,desiredY,0.04f);

				AloneGame.Instance.CameraY=(int)currentY;
			}
		}
	}
}
