// Stand-in for the maker's PixelEngine: the game object with its scene, camera, content, sounds,
// game states and user interface; scripted sequences; and the store with its achievements, which
// answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PixelEngine
{
    /// <summary>The parts of the game that every platform shares.</summary>
    public class PixGameBase
    {
        private Dictionary<string, PixImage> images = new Dictionary<string, PixImage>();
        private Dictionary<string, PixFont> fonts = new Dictionary<string, PixFont>();

        public static PixGameBase Instance { get; protected set; }
        /// <summary>Screen pixels per art pixel.</summary>
        public static int PixelScale { get; set; } = 1;
        public static PixRandom Random { get; set; } = new PixRandom();
        public static PixInputManager InputManager { get; protected set; }
        public static bool SupportsTouch { get; set; }

        /// <summary>The folder the images are loaded from.</summary>
        public string ContentFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Content");
        /// <summary>Every sound started or played, newest last.</summary>
        public List<PixSoundInstance> Sounds { get; private set; } = new List<PixSoundInstance>();
        public bool ExitRequested { get; private set; }
        public bool IsTrialMode { get { return !AppStore.IsPurchased; } }

        public PixImage GetImage(string name)
        {
            PixImage image;
            if (!images.TryGetValue(name, out image))
            {
                image = PixImage.Load(name, Path.Combine(ContentFolder, name + ".png"));
                images[name] = image;
            }
            return image;
        }

        public PixFont DefaultFont { get { return GetFont("DefaultFont"); } }

        /// <summary>The large font is twice the size of the default one.</summary>
        public PixFont GetFont(string name)
        {
            PixFont font;
            if (!fonts.TryGetValue(name, out font))
            {
                font = new PixFont(name, PixelScale * (name == "LargeFont" ? 6 : 3));
                fonts[name] = font;
            }
            return font;
        }

        public void PlaySound(string name)
        {
            PlaySound(name, 1f);
        }

        public void PlaySound(string name, float volume)
        {
            var sound = new PixSoundInstance(name, false, volume);
            Sounds.Add(sound);
            sound.Stop();
        }

        public PixSoundInstance StartSound(string name, bool loop)
        {
            return StartSound(name, loop, 1f);
        }

        public PixSoundInstance StartSound(string name, bool loop, float volume)
        {
            var sound = new PixSoundInstance(name, loop, volume);
            Sounds.Add(sound);
            return sound;
        }

        public void OpenUrl(string url) { AppStore.OpenUrl(url); }
        public void RateGame() { AppStore.RateGame(); }
        public void ShowCompanyInStore() { AppStore.ShowCompany(); }

        /// <summary>Asks the host to end the program.</summary>
        public void Exit() { ExitRequested = true; }

        /// <summary>Called by the store once the game is bought.</summary>
        public virtual void GamePurchased() { }

        /// <summary>Called when the window loses the focus.</summary>
        public virtual void LostControl() { }
    }

    /// <summary>The game: objects in a scene seen through a camera, game states and the user interface.</summary>
    public class PixGame : PixGameBase
    {
        private Dictionary<string, PixGameState> states = new Dictionary<string, PixGameState>();
        private List<PixTouch> touches = new List<PixTouch>();
        private List<PixGesture> gestures = new List<PixGesture>();
        private List<PixGesture> readyGestures = new List<PixGesture>();
        private HashSet<PixObject> inGame = new HashSet<PixObject>();

        public static new PixGame Instance { get { return PixGameBase.Instance as PixGame; } }
        /// <summary>Draws in the order drawn instead of by depth.</summary>
        public static bool SuppressDepthSort { get; set; }

        public int ScreenWidth { get; private set; }
        public int ScreenHeight { get; private set; }
        public float CameraX { get; set; }
        public float CameraY { get; set; }
        public PixColor BackgroundColor { get; set; } = PixColor.Black;
        public PixScene Scene { get; private set; }
        public PixUserInterface UserInterface { get; private set; }
        public PixImage SingleWhitePixelImage { get; private set; }
        public bool Paused { get; private set; }
        public PixGameState GameState { get; private set; }
        public bool Initialized { get; private set; }

        public PixGame(int screenWidth, int screenHeight)
        {
            PixGameBase.Instance = this;
            InputManager = new PixInputManager();
            SuppressDepthSort = false;
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            Scene = new PixScene();
            SingleWhitePixelImage = new PixImage("SingleWhitePixel", null, 1, 1);
        }

        /// <summary>Sets the game up once: the interface, then the content.</summary>
        public virtual void Initialize()
        {
            UserInterface = new PixUserInterface();
            LoadContent();
            Initialized = true;
        }

        public virtual void LoadContent() { }

        public bool Contains(PixObject obj) { return inGame.Contains(obj); }

        public void AddObject(PixObject obj)
        {
            if (inGame.Add(obj))
            {
                Scene.Objects.Add(obj);
                obj.SetScene(Scene);
                obj.AddedToGame();
            }
        }

        public void RemoveObject(PixObject obj)
        {
            if (obj != null && inGame.Remove(obj))
            {
                Scene.Objects.Remove(obj);
                obj.RemovedFromGame();
            }
        }

        public void RemoveAllObjects()
        {
            RemoveAllObjectsExcept(null);
        }

        public void RemoveAllObjectsExcept(PixObject keep)
        {
            foreach (var obj in Scene.Objects.ToArray())
            {
                if (obj != keep) RemoveObject(obj);
            }
        }

        public void AddGameState(string name, PixGameState state)
        {
            states[name] = state;
        }

        /// <summary>Stops the state running and starts the named one.</summary>
        public void SetGameState(string name)
        {
            if (GameState != null) GameState.Stop();
            GameState = states[name];
            GameState.Start();
        }

        public void PauseGame() { Paused = true; }
        public void ResumeGame() { Paused = false; }

        /// <summary>A touch of the screen, handled in the next update.</summary>
        public void AddTouch(PixTouch touch) { touches.Add(touch); }

        /// <summary>A gesture is recognised from the touches before it: it is handled one update after them.</summary>
        public void AddGesture(PixGesture gesture) { gestures.Add(gesture); }

        /// <summary>One frame: inputs, touches, the interface, the state, then every object unless paused.</summary>
        public virtual void Update(float secondsElapsed)
        {
            InputManager.Update();
            foreach (var touch in touches.ToArray())
            {
                if (touch.TouchState == EPixTouchState.Pressed) InputManager.TouchPressed();
                UserInterface.Touch(touch);
            }
            touches.Clear();
            foreach (var gesture in readyGestures) UserInterface.Gesture(gesture);
            readyGestures.Clear();
            readyGestures.AddRange(gestures);
            gestures.Clear();
            UserInterface.HandleInput(InputManager);
            if (GameState != null) GameState.Update(secondsElapsed);
            if (!Paused)
            {
                foreach (var obj in Scene.Objects.ToArray())
                {
                    if (inGame.Contains(obj)) obj.Update(secondsElapsed);
                }
            }
            UserInterface.UpdateLayout();
        }

        /// <summary>Collects this frame's drawing: the objects by depth, far first, then the interface.</summary>
        public virtual void Draw()
        {
            Scene.DrawCommands.Clear();
            DrawImages();
            if (!SuppressDepthSort)
            {
                var sorted = Scene.DrawCommands.OrderByDescending(c => c.Depth).ToList();
                Scene.DrawCommands.Clear();
                Scene.DrawCommands.AddRange(sorted);
            }
            UserInterface.UpdateLayout();
            UserInterface.Draw();
        }

        public virtual void DrawImages()
        {
            foreach (var obj in Scene.Objects.ToArray())
            {
                obj.Draw();
            }
        }
    }

    /// <summary>A state of the game, such as the intro or play.</summary>
    public class PixGameState
    {
        public virtual void Start() { }
        public virtual void Stop() { }
        public virtual void Update(float secondsElapsed) { }
    }

    /// <summary>One step of a scripted sequence; it ends after StepLengthSeconds or when FinishCheck says so.</summary>
    public class SequenceStep
    {
        public float StepLengthSeconds { get; set; }
        public Action StartAction { get; set; }
        public Func<SequenceStep, bool> FinishCheck { get; set; }
        public float SecondsSoFar { get; set; }
    }

    /// <summary>Runs its steps one after another.</summary>
    public class ScriptedSequence
    {
        private int stepIndex;
        private bool stepStarted;

        public SequenceStep[] Steps { get; set; }
        public bool Finished { get { return Steps == null || stepIndex >= Steps.Length; } }

        public void Update(float secondsElapsed)
        {
            if (Finished) return;
            var step = Steps[stepIndex];
            if (!stepStarted)
            {
                stepStarted = true;
                step.SecondsSoFar = 0;
                if (step.StartAction != null) step.StartAction();
            }
            step.SecondsSoFar += secondsElapsed;
            bool done = step.FinishCheck != null ? step.FinishCheck(step) : step.SecondsSoFar >= step.StepLengthSeconds;
            if (done)
            {
                stepIndex++;
                stepStarted = false;
            }
        }
    }

    /// <summary>Records the achievements awarded.</summary>
    public class AchievementInterface
    {
        public List<string> Awarded { get; private set; } = new List<string>();

        public void AwardAchievement(string name)
        {
            if (!Awarded.Contains(name)) Awarded.Add(name);
        }
    }

    /// <summary>
    /// The handheld's store, a stand-in: it answers unpaid, so the game stays in trial mode. Only a
    /// test's own call to MarkPurchased buys the game. Rating, the company page and web addresses
    /// write one line to the console.
    /// </summary>
    public static class AppStore
    {
        public static string AppID { get; set; }
        public static AchievementInterface AchievementInterface { get; set; } = new AchievementInterface();
        public static bool IsPurchased { get; private set; }
        public static bool AllowsUserExit { get { return true; } }
        public static bool CanRateGame { get { return true; } }
        public static bool CanGoToCompany { get { return true; } }
        public static bool CanOpenURLs { get { return true; } }
        /// <summary>Whether the store sells the game as for kids only; a test may set it.</summary>
        public static bool IsKidsOnly { get; set; }

        /// <summary>Asks the store to sell the game; it answers unpaid.</summary>
        public static void RequestPurchase()
        {
            Console.WriteLine("Store: purchase of " + AppID + " not completed.");
        }

        /// <summary>For tests only: the store reports the game bought.</summary>
        public static void MarkPurchased()
        {
            IsPurchased = true;
            PixGameBase.Instance.GamePurchased();
        }

        /// <summary>For tests only: the store forgets the purchase.</summary>
        public static void ForgetPurchase()
        {
            IsPurchased = false;
        }

        public static void RateGame() { Console.WriteLine("Store: rate " + AppID); }
        public static void ShowCompany() { Console.WriteLine("Store: company page"); }
        public static void OpenUrl(string url) { Console.WriteLine("Open URL: " + url); }
    }
}
