/*
 * Drives the example game through its text commands and checks what its scripts do: camera sizing,
 * the single screen fader, button hover and click, story nodes and choices, sprite fading, frame
 * animation, the bathtub turn, and the sprite wrapper. Each test gets a new instance and so a
 * newly cleared host and newly built game. EngineHost is reached only through static members, so
 * the assembly attribute runs tests one at a time to keep one test's objects and errors out of
 * another. Time moves only through "wait" commands or EngineHost.RunFrame. Private fields are
 * filled through Set, chained because it returns its target.
 */
using System.Linq;
using System.Reflection;
using PsychoticBathtub.Attributes;
using PsychoticBathtub.Effects;
using PsychoticBathtub.Example;
using PsychoticBathtub.Sprite;
using PsychoticBathtub.Story;
using PsychoticBathtub.Story.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PsychoticBathtub.Example.ExampleGame;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace PsychoticBathtub.Tests
{
    /// <summary>
    /// What the scripts do, run with the example's commands on its scene or on objects built as it builds them.
    /// </summary>
    public class GameTests
    {
        private readonly ExampleGame _game;

        public GameTests()
        {
            // Clearing before building the game means EngineHost.Errors holds only this test's
            // errors, which the Assert.Single checks depend on.
            EngineHost.Clear();
            _game = new ExampleGame();
        }

        /// <summary>
        /// blocksRaycasts is the sign used below that a click on Play actually started the fade to
        /// black.
        /// </summary>
        private CanvasGroup Overlay => _game.Find( "Overlay" ).GetComponent<CanvasGroup>();

        /// <summary>
        /// A new wrapper on every call, so each read sees the object's current color and sprite.
        /// </summary>
        private GenericSpriteComponent Look( string name ) => new GenericSpriteComponent( _game.Find( name ).transform );

        /// <summary>
        /// activeInHierarchy, so an object also counts as hidden while any parent is inactive.
        /// </summary>
        private bool Shown( string name ) => _game.Find( name ).activeInHierarchy;

        /// <summary>
        /// Commands run strictly in order, and each "wait" advances time before the next command.
        /// </summary>
        private void Run( params string[] commands )
        {
            foreach (string command in commands)
            {
                _game.Execute( command );
            }
        }

        [Fact]
        public void TheCameraSizeFollowsTheScreenOnlyWhenItsPixelSizeChanges()
        {
            UnityEngine.Camera camera = _game.Find( "Camera" ).GetComponent<UnityEngine.Camera>();
            // 7.2 is 5.4 × 4/3, the 4:3 screen after the start; the wide 2560×1080 screen gives
            // 5.4 again.
            Assert.Equal( 5.4f, camera.orthographicSize, 3 );
            Run( "screen 1024 768", "wait 0.1" );
            Assert.Equal( 7.2f, camera.orthographicSize, 3 );
            Run( "screen 2560 1080", "wait 0.1" );
            Assert.Equal( 5.4f, camera.orthographicSize, 3 );
            // A size set by hand survives the wait because the screen's pixel size has not
            // changed.
            camera.orthographicSize = 3f;
            Run( "wait 0.1" );
            Assert.Equal( 3f, camera.orthographicSize );
        }

        [Fact]
        public void ASecondScreenFaderDestroysItself()
        {
            ScreenFader fader = ScreenFader.Get();
            GameObject second = new GameObject( "SecondFader" );
            second.AddComponent<ScreenFader>();
            // Unity's == reports a destroyed object as null, so this shows the whole new
            // GameObject was destroyed at once.
            Assert.True( second == null );
            Assert.Same( fader, ScreenFader.Get() );
        }

        [Fact]
        public void HoverBrightensAButtonAndPlaysItsFramesAndLeavingDimsIt()
        {
            // The 0.1 wait lets the hover frames move from Play0 to Play1.
            Run( "enter Play", "wait 0.1" );
            Assert.Equal( 1f, Look( "Play" ).Color.a );
            Assert.Equal( "Play1", Look( "Play" ).Sprite.name );
            Run( "exit Play" );
            Assert.Equal( 0.35f, Look( "Play" ).Color.a, 3 );
            Assert.Equal( "Play0", Look( "Play" ).Sprite.name );
        }

        [Fact]
        public void AClickRunsTheButtonActionExceptWhileTheButtonIsFading()
        {
            // The click comes while the FadeIn just sent is still running, so nothing starts;
            // after 1.1 seconds the fade has ended and the same click works.
            Run( "send Play FadeIn", "click Play" );
            Assert.False( Overlay.blocksRaycasts );
            Run( "wait 1.1", "click Play" );
            Assert.True( Overlay.blocksRaycasts );
        }

        [Fact]
        public void PlayStartsTheSectionBehindAFadeToBlackAndAgainAfterAReset()
        {
            Run( "click Play", "wait 0.4" );
            // 0.4 seconds in, the overlay is almost opaque and the bathroom is not yet shown; by 2
            // seconds it has cleared.
            Assert.InRange( Overlay.alpha, 0.9f, 1f );
            Assert.True( Overlay.blocksRaycasts );
            Assert.False( Shown( "Bathtub" ) );
            Run( "wait 1.6" );
            Assert.Equal( 0f, Overlay.alpha );
            Assert.False( Overlay.blocksRaycasts );
            Assert.True( Shown( "Bathtub" ) );
            Assert.True( Shown( "Choices" ) );

            DisableProbe bathtub = _game.Find( "Bathtub" ).AddComponent<DisableProbe>();
            bool choicesHidden = false;
            Run( "click Play" );
            // 90 steps of 0.01 seconds give 0.9 seconds, sampled each step because the choices are
            // hidden only briefly.
            for (int frame = 0; frame < 90; frame++)
            {
                Run( "wait 0.01" );
                choicesHidden |= !Shown( "Choices" );
            }
            Assert.True( choicesHidden );
            // The probe's count shows the reset disabled the bathtub exactly once and it came
            // back.
            Assert.Equal( 1, bathtub.disabled );
            Assert.True( Shown( "Bathtub" ) );
            Assert.True( Shown( "Choices" ) );
        }

        [Fact]
        public void AChoiceRunsItsTargetNodeAndHidesTheChoicesAndOneWithoutATargetLogsAnError()
        {
            // Clearing the target through reflection makes the Leave choice log one error and
            // leave the choices up.
            Set( _game.Find( "ChooseLeave" ).GetComponent<StoryChoice>(), "targetStoryNode", null );
            Run( "click Play", "wait 2", "click ChooseLeave" );
            Assert.Single( EngineHost.Errors );
            Assert.True( Shown( "Choices" ) );

            Run( "click ChooseSoak" );
            Assert.True( Shown( "Soak" ) );
            Assert.False( Shown( "Choices" ) );
            // Soak triggered Leave, which unloaded the bathroom.
            Assert.Null( _game.Find( "Bathtub" ) );
        }

        [Fact]
        public void ANodeRunsItsStepsInOrderAndABlockingUnloadHoldsTheNext()
        {
            StoryNode node = MakeNode( new GameObject( "Steps" ), _game.Find( "Choices" ),
                Set( Set( new UnloadSceneAction(), "scene", "Bathroom" ), "blocking", true ),
                Set( new UnloadSceneAction(), "blocking", true ),
                new UnhideChoicesAction(),
                Set( new TriggerStoryNodeAction(), "storyNodeName", "Nowhere" ) );
            StoryManager.Get().TriggerNode( node );
            // The first blocking unload has already removed the bathroom before TriggerNode
            // returns.
            Assert.Null( _game.Find( "Bathtub" ) );
            // The second blocking unload holds the unhide step until the 0.1 wait.
            Assert.False( Shown( "Choices" ) );
            Run( "wait 0.1" );
            Assert.True( Shown( "Choices" ) );
            // Exactly two errors are logged, and the second names the missing node "Nowhere".
            Assert.Contains( "Nowhere", EngineHost.Errors.Skip( 1 ).Single() );
        }

        [Fact]
        public void AFaderFadesInOnStartAndBackToItsOwnAlphaOr35AndSetColorEndsOnlyAFadeIn()
        {
            SpriteRenderer sprite = new GameObject( "Sprite" ).AddComponent<SpriteRenderer>();
            sprite.color = new Color( 1f, 1f, 1f, 0.8f );
            SpriteFader fader = sprite.gameObject.AddComponent<SpriteFader>();
            // A new fader starts fading in from transparent, so after 0.1 seconds alpha is between
            // 0.01 and 0.7 and after a further second it is back at the sprite's own 0.8.
            Run( "wait 0.1" );
            Assert.True( fader.IsFading );
            Assert.InRange( sprite.color.a, 0.01f, 0.7f );
            Run( "wait 1" );
            Assert.False( fader.IsFading );
            Assert.Equal( 0.8f, sprite.color.a, 3 );

            fader.FadeOut();
            Run( "wait 1.1" );
            Assert.Equal( 0f, sprite.color.a );
            fader.FadeIn();
            Run( "wait 1.1" );
            Assert.Equal( 0.8f, sprite.color.a, 3 );

            fader.FadeIn35();
            Run( "wait 1.1" );
            Assert.Equal( 0.35f, sprite.color.a, 3 );
            fader.FadeIn100();
            Run( "wait 1.1" );
            Assert.Equal( 1f, sprite.color.a );
            // After FadeIn35 and FadeIn100, a plain FadeIn ends at 0.35, not at the first 0.8.
            fader.FadeIn();
            Run( "wait 1.1" );
            Assert.Equal( 0.35f, sprite.color.a, 3 );

            fader.FadeOut();
            Run( "wait 0.1" );
            // SetColor during a fade-out lets the fade carry on to 0; during a fade-in it ends the
            // fade and shows red at full alpha.
            fader.SetColor( Color.red );
            Assert.True( fader.IsFading );
            Run( "wait 1" );
            Assert.Equal( 0f, sprite.color.a );
            fader.FadeIn();
            Run( "wait 0.1" );
            fader.SetColor( Color.red );
            Assert.False( fader.IsFading );
            Assert.Equal( 1f, sprite.color.a );
        }

        [Theory]
        [InlineData( true, LoopCycle.Loop, "12301" )]
        [InlineData( true, LoopCycle.PingPong, "1232101" )]
        [InlineData( false, LoopCycle.Loop, "12331" )]
        public void FramesLoopPingPongOrPlayOnceStoppingOnTheLastTillPlayedAgain( bool loop, LoopCycle loopCycle, string expected )
        {
            // frameTime is 0, so each frame moves on one sprite; one name is recorded before any
            // frame and one after each.
            SpriteFrameAnimation animation = Animation( loop, loopCycle );
            string shown = Frame( animation );
            while (shown.Length < expected.Length)
            {
                // Play on a running animation changes nothing; in the one-shot case "12331", the
                // last frame 3 stays until Play starts again at 1.
                animation.Play();
                EngineHost.RunFrame( 1f / 60f );
                shown += Frame( animation );
            }
            Assert.Equal( expected, shown );
        }

        [Fact]
        public void PauseThenPlayResumesAndSetSpritesSwapsTheFrames()
        {
            SpriteFrameAnimation animation = Animation( true, LoopCycle.Loop );
            EngineHost.RunFrame( 1f / 60f );
            animation.Pause();
            EngineHost.RunFrame( 1f / 60f );
            // The paused animation stays on 2 across a frame.
            Assert.Equal( "2", Frame( animation ) );
            animation.Play();
            // Play shows the next frame at once, before any frame runs.
            Assert.Equal( "3", Frame( animation ) );
            animation.SetSprites( new[] { Sprite( "a" ), Sprite( "b" ) } );
            EngineHost.RunFrame( 1f / 60f );
            Assert.Equal( "b", Frame( animation ) );
        }

        [Fact]
        public void TheBathtubTurnsToTheEndBackAndSnapsToTheStartOnStop()
        {
            Transform bathtub = _game.Find( "Bathtub" ).transform;
            Run( "click Play", "wait 2", "send Bathtub Play", "wait 0.6" );
            // Play turns the bathtub to 30 degrees within 0.6 seconds and Reverse returns it to 0.
            Assert.Equal( 30f, bathtub.rotation.eulerAngles.z );
            Run( "send Bathtub Reverse", "wait 0.6" );
            Assert.Equal( 0f, bathtub.rotation.eulerAngles.z );

            // Stop, 0.1 seconds into a turn, snaps back to 0 and nothing moves afterwards.
            Run( "send Bathtub Play", "wait 0.1", "send Bathtub Stop" );
            Assert.Equal( 0f, bathtub.rotation.eulerAngles.z );
            Run( "wait 0.6" );
            Assert.Equal( 0f, bathtub.rotation.eulerAngles.z );
        }

        [Fact]
        public void TheSpriteWrapperLogsAnErrorForAnObjectWithAnImageAndARenderer()
        {
            GameObject both = new GameObject( "Both" );
            both.AddComponent<Image>();
            new GenericSpriteComponent( both.AddComponent<SpriteRenderer>() );
            // Wrapping an object that has both an Image and a SpriteRenderer logs one error.
            Assert.Single( EngineHost.Errors );
        }

        [Fact]
        public void TheSceneFieldOfAnUnloadStepIsMarkedAsASceneName()
        {
            // The field is private, so it is read with NonPublic instance binding flags.
            FieldInfo scene = typeof( UnloadSceneAction ).GetField( "scene", BindingFlags.Instance | BindingFlags.NonPublic );
            Assert.True( scene.GetCustomAttribute<SceneAttribute>().InBuildCheck );
        }

        private static SpriteFrameAnimation Animation( bool loop, LoopCycle loopCycle )
        {
            var gameObject = new GameObject( "Animation" );
            // The object is kept inactive while its fields are set, so the animation's enable code
            // sees the loop settings and frames only when it is switched on.
            gameObject.SetActive( false );
            gameObject.AddComponent<Image>();
            SpriteFrameAnimation animation = Set( Set( gameObject.AddComponent<SpriteFrameAnimation>(), "loop", loop ), "loopCycle", loopCycle );
            Set( Set( animation, "frameTime", 0f ), "frames", new[] { Sprite( "0" ), Sprite( "1" ), Sprite( "2" ), Sprite( "3" ) } );
            gameObject.SetActive( true );
            return animation;
        }

        /// <summary>
        /// A named, empty sprite is enough, since Frame only reads the name.
        /// </summary>
        private static UnityEngine.Sprite Sprite( string name ) => new UnityEngine.Sprite { name = name };

        /// <summary>
        /// Reads the name from the Image that the animation writes to.
        /// </summary>
        private static string Frame( SpriteFrameAnimation animation ) => animation.GetComponent<Image>().sprite.name;

        /// <summary>
        /// Counts OnDisable calls to show how often the object it sits on was switched off.
        /// </summary>
        private class DisableProbe : MonoBehaviour
        {
            public int disabled;

            private void OnDisable()
            {
                disabled++;
            }
        }
    }
}
