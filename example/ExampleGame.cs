/*
 * Builds a small menu and story scene in code from the project's scripts and then drives it with
 * text commands read from standard input. The constructor wires every object while the root is
 * inactive and fills serialized fields through Set, which reaches them by reflection. It then
 * activates the root so the scripts wake with their fields already in place, and runs one frame.
 * Main feeds each input line to Execute and prints the state of every object made through Make
 * after each one. Objects are found by name in that list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PsychoticBathtub.Camera;
using PsychoticBathtub.Effects;
using PsychoticBathtub.Gameplay;
using PsychoticBathtub.Sprite;
using PsychoticBathtub.Story;
using PsychoticBathtub.Story.Actions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PsychoticBathtub.Example
{
    /// <summary>
    /// Plays the engine's part: builds a small scene in code with the project's scripts, runs
    /// frames and hands the player's commands, one a line on standard input, to the scripts.
    /// </summary>
    public class ExampleGame
    {
        /// <summary>
        /// At 60 frames a second, "wait 0.5" runs Math.Round(0.5 / (1/60)) = 30 frames.
        /// </summary>
        private const float FrameTime = 1f / 60f;

        /// <summary>
        /// Holds every object made through Make, in creation order. Destroyed objects compare equal
        /// to null, so Find and Print skip them.
        /// </summary>
        private readonly List<GameObject> _objects = new List<GameObject>();
        private readonly UnityEngine.Camera _camera;
        private readonly CanvasGroup _overlay;

        public ExampleGame()
        {
            // Makes float.Parse in Execute and the 0.00 formats in Print use a dot, whatever the
            // machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Built inactive, so that the fields are set before anything wakes, as loading a scene does.
            GameObject scene = Make( "Scene", null );
            scene.SetActive( false );

            GameObject camera = Make( "Camera", scene );
            _camera = camera.AddComponent<UnityEngine.Camera>();
            _camera.pixelRect = new Rect( 0f, 0f, 1920f, 1080f );
            camera.AddComponent<ResponsiveOrthographicCamera>();

            GameObject fader = Make( "ScreenFader", scene );
            fader.AddComponent<ScreenFader>();
            // Point treats this group's blocksRaycasts as the fader blocking input. It starts
            // transparent and not blocking, so the first clicks get through.
            _overlay = Make( "Overlay", fader ).AddComponent<CanvasGroup>();
            _overlay.alpha = 0f;
            _overlay.blocksRaycasts = false;

            // "Intro" must match the name of a child of the Story object, because
            // StoryManager.TriggerSection looks sections up with transform.Find.
            Set( MakeButton( "Play", scene ).AddComponent<TriggerStorySectionButtonAction>(), "storySection", "Intro" );

            GameObject intro = Make( "Intro", Make( "Story", scene ) );
            // The manager sits on Story, the parent of Intro, because it finds both sections and
            // nodes among its own children.
            intro.transform.parent.gameObject.AddComponent<StoryManager>();
            GameObject start = Make( "Start", intro );
            GameObject choices = Make( "Choices", start );
            choices.SetActive( false );
            // "Leave" is the name given to the node object made below. Nodes are matched by their
            // object's name.
            StoryNode soak = MakeNode( Make( "Soak", intro ), null,
                Set( new TriggerStoryNodeAction(), "storyNodeName", "Leave" ) );
            // "Bathroom" is the scene created for the bathtub further down. Set reaches blocking
            // even though it is declared on the StoryAction base class.
            StoryNode leave = MakeNode( Make( "Leave", intro ), null,
                Set( Set( new UnloadSceneAction(), "scene", "Bathroom" ), "blocking", true ) );
            // Start is Intro's first child, so the first StoryNode found in child order is this
            // one. That holds even though Soak's and Leave's components were added earlier.
            MakeNode( start, choices, new ShowIsometricBathtub(), new UnhideChoicesAction() );
            // They stay hidden, and TriggerNodeByName still finds them because it includes
            // inactive children.
            soak.gameObject.SetActive( false );
            leave.gameObject.SetActive( false );
            foreach ((string name, StoryNode target) in new[] { ("ChooseSoak", soak), ("ChooseLeave", leave) })
            {
                GameObject choice = MakeButton( name, choices );
                Set( choice.AddComponent<StoryChoice>(), "targetStoryNode", target );
                choice.AddComponent<StoryChoiceButtonAction>();
            }

            // A root object outside the scene root, so activating the scene leaves it asleep.
            // Moving it into "Bathroom" means unloading that scene destroys it.
            GameObject bathtub = Make( "Bathtub", null );
            bathtub.SetActive( false );
            bathtub.AddComponent<Bathtub>();
            bathtub.AddComponent<SpriteRenderer>().sprite = new UnityEngine.Sprite { name = "bathtub" };
            bathtub.AddComponent<SpriteFader>();
            Set( bathtub.AddComponent<SpriteRotateAnimation>(), "endRotation", new Vector3( 0f, 0f, 30f ) );
            SceneManager.MoveGameObjectToScene( bathtub, SceneManager.CreateScene( "Bathroom" ) );

            // Wakes every script under the root at once. Choices, Soak and Leave are inactive and
            // stay asleep.
            scene.SetActive( true );
            // Runs Start on the scripts that just woke.
            EngineHost.RunFrame( FrameTime );
        }

        public GameObject Find( string name )
        {
            // When names repeat, the first object made wins.
            return _objects.FirstOrDefault( o => o != null && o.name == name );
        }

        public void Execute( string line )
        {
            string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
            // Looked up for every command. Only enter, exit, click and send use it.
            GameObject target = words.Length > 1 ? Find( words[1] ) : null;
            switch (words.FirstOrDefault())
            {
                // For example, "screen 1080 1920" gives a portrait screen.
                case "screen" when words.Length == 3:
                    _camera.pixelRect = new Rect( 0f, 0f, float.Parse( words[1] ), float.Parse( words[2] ) );
                    break;
                case "wait" when words.Length == 2:
                    // A wait shorter than half a frame rounds to 0 and runs nothing. Text that is
                    // not a number throws, and Main reports the error.
                    for (int frames = (int)Math.Round( float.Parse( words[1] ) / FrameTime ); frames > 0; frames--)
                    {
                        EngineHost.RunFrame( FrameTime );
                    }
                    break;
                // The when clause guards all three names. An unknown object falls through to
                // default.
                case "enter" or "exit" or "click" when words.Length == 2 && target != null:
                    Point( words[0], target );
                    break;
                case "send" when words.Length == 3 && target != null:
                    // With no script method of that name, the engine logs an error.
                    target.SendMessage( words[2] );
                    break;
                default:
                    Console.WriteLine( $"skipped '{line}': no such command or object" );
                    break;
            }
        }

        private void Point( string pointerEvent, GameObject target )
        {
            // Rejects the event the way an unreachable or covered object would, so no handler
            // runs.
            if (!target.activeInHierarchy || _overlay.blocksRaycasts)
            {
                Console.WriteLine( $"{target.name} is hidden or the screen fader blocks input" );
                return;
            }

            var eventData = new PointerEventData();
            // Every component handling that event gets it, not just the first one.
            foreach (Component handler in target.GetComponents<Component>())
            {
                if (handler is IPointerEnterHandler enter && pointerEvent == "enter") enter.OnPointerEnter( eventData );
                if (handler is IPointerExitHandler exit && pointerEvent == "exit") exit.OnPointerExit( eventData );
                if (handler is IPointerClickHandler click && pointerEvent == "click") click.OnPointerClick( eventData );
            }
        }

        public void Print()
        {
            foreach (GameObject o in _objects.Where( o => o != null ))
            {
                string line = $"{o.name}: {(o.activeInHierarchy ? "shown" : "hidden")}";
                // Only objects drawing a sprite get the sprite and alpha columns.
                if (o.GetComponent<Image>() != null || o.GetComponent<SpriteRenderer>() != null)
                {
                    var sprite = new GenericSpriteComponent( o.transform );
                    line += $", sprite {sprite.Sprite?.name}, alpha {sprite.Color.a:0.00}";
                }
                if (o.GetComponent<UnityEngine.Camera>() is UnityEngine.Camera camera)
                {
                    line += $", size {camera.orthographicSize:0.00}";
                }
                if (o.GetComponent<CanvasGroup>() is CanvasGroup group)
                {
                    line += $", alpha {group.alpha:0.00}{(group.blocksRaycasts ? ", blocks input" : "")}";
                }
                if (o.GetComponent<SpriteRotateAnimation>() != null)
                {
                    line += $", rotation {o.transform.rotation.eulerAngles.z:0.0}";
                }
                Console.WriteLine( line );
            }
        }

        public static void Main()
        {
            var game = new ExampleGame();
            game.Print();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine( $"> {line}" );
                // An error ends only the current command. The loop carries on with the next line.
                try
                {
                    game.Execute( line );
                }
                catch (Exception e)
                {
                    Console.WriteLine( $"error: {e.Message}" );
                }
                game.Print();
            }
        }

        private GameObject Make( string name, GameObject parent )
        {
            var gameObject = new GameObject( name );
            // A null parent makes a root object.
            gameObject.transform.parent = parent?.transform;
            _objects.Add( gameObject );
            return gameObject;
        }

        private GameObject MakeButton( string name, GameObject parent )
        {
            GameObject button = Make( name, parent );
            button.AddComponent<Image>();
            // Three frames named after the button, e.g. Play0, Play1, Play2. Autoplay is turned
            // off.
            UnityEngine.Sprite[] frames = Enumerable.Range( 0, 3 )
                .Select( i => new UnityEngine.Sprite { name = $"{name}{i}" } ).ToArray();
            Set( Set( button.AddComponent<SpriteFrameAnimation>(), "frames", frames ), "autoplay", false );
            button.AddComponent<SpriteFader>();
            button.AddComponent<SpriteFrameButton>();
            return button;
        }

        public static StoryNode MakeNode( GameObject gameObject, GameObject choices, params StoryAction[] actions )
        {
            // Pass null for choices on a node without buttons. StoryManager skips showing or
            // hiding in that case.
            return Set( Set( gameObject.AddComponent<StoryNode>(), "actions", actions.ToList() ), "choices", choices );
        }

        public static T Set<T>( T target, string field, object value )
        {
            // Walks up the base types, so private fields declared on a base class can be set. A
            // misspelled field name throws ArgumentException.
            EngineHost.SetField( target, field, value );
            return target;
        }
    }
}
