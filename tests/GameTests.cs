using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garmeria;
using Garmeria.Example;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garmeria.Tests
{
    // Each test loads the scenes that the example registers and plays them through frames and input.
    public class GameTests
    {
        /// <summary>
        /// The outward direction the test expects for each index of CubeFaceTable.m_Faces, in table
        /// order. It is checked against each face's position at half a unit from the centre.
        /// </summary>
        static readonly Vector3[] s_Outward = { -Vector3.forward, Vector3.right, Vector3.forward, Vector3.left, Vector3.up, Vector3.down };
        readonly StringWriter m_Printed = new StringWriter();

        /// <summary>
        /// xunit builds a new instance for each test, so the scene registry, console capture and
        /// random seed are reset before every test.
        /// </summary>
        public GameTests()
        {
            Scenes.Register();
            Console.SetOut(m_Printed);
            // Seeds UnityEngine.Random with 1 so that random picks repeat from run to run, and the
            // expected shapes, sides and orders stay stable.
            UnityEngine.Random.InitState(1);
        }

        static T Find<T>(string name) where T : Component
        {
            // Throws a NullReferenceException when no object has that name, so a missing object
            // fails the test at once.
            return GameObject.Find(name).GetComponent<T>();
        }

        static void Tap(Vector3 position)
        {
            // The Touch gets no phase, so it keeps the default TouchPhase.Began (0). In that frame
            // Player.Frame raycasts from this screen point and sends OnMouseDown to the nearest
            // collider it hits.
            Vector3 screen = Camera.main.WorldToScreenPoint(position);
            Player.Frame(touch: new Touch { position = new Vector2(screen.x, screen.y) });
        }

        static FormScript Piece(string state)
        {
            // Single throws unless exactly one piece is in that state, so callers must time their
            // waits so that only one piece sits at the stop.
            return Find<TickScript>("Cube").GetFormScripts().Single(form => form.m_CurrentState == state);
        }

        static void SetFaces(params string[] shapes)
        {
            // Shapes repeat over the six faces by index. One shape gives every face that shape,
            // and six shapes map one to one; for example, SetFaces("circle") makes all six faces
            // circles.
            List<Transform> faces = Find<CubeFaceTable>("Cube").m_Faces;
            for (int i = 0; i < faces.Count; ++i)
                faces[i].GetComponent<CubeFaceId>().ChangeFace(shapes[i % shapes.Length]);
        }

        // By name: xunit would compare two Transforms by their children.
        static string[] Names(params Transform[] transforms)
        {
            return transforms.Select(transform => transform.name).ToArray();
        }

        static string[] Shapes()
        {
            return Find<CubeFaceTable>("Cube").m_Faces.Select(face => face.GetComponent<CubeFaceId>().m_CurrentFace).ToArray();
        }

        [Fact]
        public void MenuCubeTurnedLeftFadesIntoTheGame()
        {
            // With LeftArrow, the test expects no Cube after 4 s (240 frames), so no scene change
            // has happened.
            Player.Load(0);
            Player.Frame(KeyCode.LeftArrow);
            Player.Wait(4f);
            Assert.Null(GameObject.Find("Cube"));

            // The same scene is reloaded from scratch, so the RightArrow run does not inherit
            // state from the LeftArrow run.
            Player.Load(0);
            Player.Frame(KeyCode.RightArrow);
            // After 174 frames the fade is more than half opaque and the game scene has not
            // loaded. Eighteen frames later the Cube exists, so the load lands between those two
            // checks.
            Player.Wait(2.9f);
            Assert.Null(GameObject.Find("Cube"));
            Assert.True(Find<Renderer>("white fade").material.color.a > 0.5f);
            Player.Wait(0.3f);
            Assert.NotNull(GameObject.Find("Cube"));
        }

        [Fact]
        public void TapOnTitleCubeTurnsItAQuarterTurn()
        {
            Player.Load(0);
            Transform title = GameObject.Find("title cube").transform;
            Tap(title.position);
            // Eighteen frames give the turn time to finish. The title cube's forward then has to
            // lie along one of the four screen-plane axes.
            Player.Wait(0.3f);
            Assert.Contains(title.forward, new[] { Vector3.up, Vector3.down, Vector3.left, Vector3.right });
        }

        [Fact]
        public void KeysAndSwipesTurnTheCubeAndItsTable()
        {
            Player.Load(1);
            // Scripts added during Load run Start only inside Frame, so this empty frame runs them
            // before the face table is read.
            Player.Frame();
            CubeFaceTable table = Find<CubeFaceTable>("Cube");
            // The table is copied to an array because it is later compared against its own
            // rearranged contents.
            Transform[] start = table.m_Faces.ToArray();

            Player.Frame(KeyCode.LeftArrow);
            Player.Wait(0.3f);
            // A left turn shifts the four side faces one index down (index 1 goes to 0, and 0 goes
            // to 3) and leaves faces 4 and 5 in place.
            Assert.Equal(Names(start[1], start[2], start[3], start[0], start[4], start[5]), Names(table.m_Faces.ToArray()));
            // A swipe with an upward delta of 50 is a Moved touch, so it raycasts nothing and
            // reaches the scripts only through Input.
            Player.Frame(touch: new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0f, 50f) });
            Player.Wait(0.3f);
            // Traced from the table after the left turn, the up swipe moves indices 0→4, 4→2, 2→5
            // and 5→0, and keeps 1 and 3.
            Assert.Equal(Names(start[5], start[2], start[4], start[0], start[1], start[3]), Names(table.m_Faces.ToArray()));
            for (int i = 0; i < 6; ++i)
                Assert.Equal(s_Outward[i] * 0.5f, table.m_Faces[i].position);
        }

        [Fact]
        public void TicksMoveAPieceThroughTheStopsIntoTheCube()
        {
            Player.Load(1);
            // Six frames let the scene's scripts start and the first piece reach stop1.
            Player.Wait(0.1f);
            FormScript piece = Piece("stop1");
            Transform spawner = piece.transform.parent;
            // Each stop takes 0.5 s plus 3.75 s, which is 4.25 s or 255 frames. That matches the
            // m_IntervalTick value checked at 4.25 in IntervalTickFollowsGameOverPiecesAndLevel.
            foreach (string stop in new[] { "stop1", "stop2", "stop3" })
            {
                Assert.Equal(stop, piece.m_CurrentState);
                Player.Wait(0.5f);
                Assert.Equal(spawner.Find(stop).position, piece.transform.position);
                Player.Wait(3.75f);
            }
            Player.Wait(0.5f);
            // After stop3 the piece dashes, goes back to its spawn point as inactive, and returns
            // to its spawner's pool. It then counts as one checked piece for the level.
            Assert.Contains("[anim] " + piece.name + ": dash", m_Printed.ToString());
            Assert.Equal("inactive", piece.m_CurrentState);
            Assert.Equal(spawner.Find("spawnPoint").position, piece.transform.position);
            Assert.True(spawner.GetComponent<SpawnControl>().m_Instances.Contains(piece.transform));
            Assert.Equal(1, Find<TickScript>("Cube").m_LevelCheckedPiecesCount);
        }

        [Fact]
        public void PieceMeetingItsShapeScoresAndAnotherCostsAHeart()
        {
            Player.Load(1);
            Player.Frame();
            // With every face a circle, the test expects the first piece, after its 13 s run, to
            // match and score 20.
            SetFaces("circle");
            Player.Wait(0.1f);
            // Spawner objects are named "spawner_" plus a side, and the side is also the parent
            // name in the [particles] line.
            string side = Piece("stop1").transform.parent.name.Substring("spawner_".Length);
            Player.Wait(13f);
            Assert.Equal(20, Find<PlayerInfosScript>("PlayerInfosCamera").m_Score);
            Assert.Contains("[particles] " + side + "/beam\n", m_Printed.ToString());

            side = Piece("stop1").transform.parent.name.Substring("spawner_".Length);
            // With every face a square, the next piece fails to match. The life text then shows
            // one heart crossed out, and its side plays beamWrong.
            SetFaces("square");
            Player.Wait(13f);
            Assert.Equal("✕ ❤ ❤", Find<TextMesh>("txt_life").text);
            Assert.Contains("[particles] " + side + "/beamWrong", m_Printed.ToString());
        }

        [Fact]
        public void TapDashesAPieceAtStop3ButNotOneWithAnotherAhead()
        {
            Player.Load(1);
            Player.Frame();
            SetFaces("circle");
            // After 4.6 s the first piece is at stop2. A second circle is then spawned on the same
            // spawner, so it runs one stop behind the first.
            Player.Wait(4.6f);
            FormScript ahead = Piece("stop2");
            ahead.transform.parent.GetComponent<SpawnControl>().Spawn("circle");
            Player.Wait(4.5f);
            FormScript behind = Piece("stop1");

            // Each Tap is a single frame, so the piece still at stop1 is checked in the same frame
            // it was tapped.
            Tap(behind.transform.position);
            Assert.Equal("stop1", behind.m_CurrentState);
            // By now the piece ahead has reached stop3. Tapping it and waiting 18 frames raises
            // the score to 21.
            Tap(ahead.transform.position);
            Player.Wait(0.3f);
            Assert.Equal(21, Find<PlayerInfosScript>("PlayerInfosCamera").m_Score);
        }

        [Fact]
        public void LevelUpSwapsTwoFacesThenChangesACircleIntoACross()
        {
            Player.Load(1);
            // This is set before the first frame, so the value is in place when the scripts' Start
            // runs.
            Find<TickScript>("Cube").m_BaseIntervalLvlUp = 1;
            Player.Frame();
            string[] before = Shapes();
            Player.Wait(17.5f);
            Assert.Equal("lvl 2", Find<TextMesh>("txt_lvl").text);
            Player.Wait(2.5f);
            string[] after = Shapes();
            // Exactly two faces differ while the set of shapes stays the same, which means two
            // faces swapped places.
            Assert.Equal(2, Enumerable.Range(0, 6).Count(i => before[i] != after[i]));
            Assert.Equal(before.OrderBy(shape => shape), after.OrderBy(shape => shape));
            // Clearing the capture means the TICK sound found next must come from the 5 s after
            // the level-up.
            m_Printed.GetStringBuilder().Clear();
            Player.Wait(5f);
            Assert.Contains("[sound] TICK", m_Printed.ToString());

            Player.Load(1);
            Find<TickScript>("Cube").m_BaseIntervalLvlUp = 1;
            // This is set right after Load and before any frame runs. After 20 s, one circle has
            // turned into a cross.
            Find<TickScript>("Cube").m_BaseSwapBeforeChange = -2;
            Player.Wait(20f);
            Assert.Equal(new[] { "circle", "cross", "square", "square", "triangle", "triangle" }, Shapes().OrderBy(shape => shape));

            // A circle pair beside a triangle pair, and three circles: a circle becomes a cross too.
            foreach (string[] faces in new[] { new[] { "circle", "circle", "triangle", "triangle", "square", "star" }, new[] { "circle", "circle", "circle", "square", "triangle", "star" } })
            {
                Player.Load(1);
                Find<TickScript>("Cube").m_BaseIntervalLvlUp = 1;
                Find<TickScript>("Cube").m_BaseSwapBeforeChange = -2;
                Player.Frame();
                SetFaces(faces);
                List<string> changed = Shapes().ToList();
                // The expected result is the current faces with their first circle replaced by a
                // cross. Only the sorted lists are compared, so which circle changed is not
                // checked.
                changed[changed.IndexOf("circle")] = "cross";
                Player.Wait(20f);
                Assert.Equal(changed.OrderBy(shape => shape), Shapes().OrderBy(shape => shape));
            }
        }

        [Fact]
        public void ThirdLostHeartEndsTheGameAndItsButtonsLoadAScene()
        {
            Player.Load(1);
            Player.Wait(5f);
            PlayerInfosScript infos = Find<PlayerInfosScript>("PlayerInfosCamera");
            for (int i = 0; i < 3; ++i)
                infos.LostALife();
            Assert.Equal(" 0 ", Find<TextMesh>("score").text);
            GameObject cube = GameObject.Find("Cube");
            // A scene load takes effect at the end of the tap's frame. The same Cube still being
            // there one frame later shows that this first tap loaded nothing.
            Tap(GameObject.Find("btn_replay").transform.position);
            Player.Frame();
            Assert.Same(cube, GameObject.Find("Cube"));
            Player.Wait(5f);
            string[] stopped = Find<TickScript>("Cube").GetFormScripts().Select(form => form.m_CurrentState).ToArray();
            Player.Wait(10f);
            // The piece states captured 5 s after the tap are unchanged 10 s later, so pieces stop
            // moving once the game is over.
            Assert.Equal(stopped, Find<TickScript>("Cube").GetFormScripts().Select(form => form.m_CurrentState));

            Tap(GameObject.Find("btn_replay").transform.position);
            // This tap comes 15 s after the game ended and reloads scene 1 within its own frame,
            // so Find already returns a new Cube.
            Assert.NotSame(cube, GameObject.Find("Cube"));

            Player.Frame();
            for (int i = 0; i < 3; ++i)
                Find<PlayerInfosScript>("PlayerInfosCamera").LostALife();
            Player.Wait(1f);
            // After another game over and 1 s of waiting, the menu button loads scene 0, whose
            // title cube exists right after the tap.
            Tap(GameObject.Find("btn_menu").transform.position);
            Assert.NotNull(GameObject.Find("title cube"));
        }

        [Fact]
        public void DisplayBitmapLaunchPlaysItsBeamAtTheClipsEvent()
        {
            Player.Load(0);
            Player.Frame();
            // Launch only sets an Animator trigger. The clip's event is queued at the current time
            // plus its delay, so no beam is printed until a later frame reaches it.
            Find<TriggerParticlesDisplayBitmap>("cubeLeft").Launch();
            Assert.DoesNotContain("[particles] cubeLeft/beam", m_Printed.ToString());
            Player.Wait(0.5f);
            Assert.Contains("[particles] cubeLeft/beam", m_Printed.ToString());
        }

        [Fact]
        public void BackgroundTurnsAsTheCameraRig()
        {
            Player.Load(1);
            Player.Frame();
            Transform rig = Camera.main.transform.parent;
            // The rig turns 30° about the up axis. One frame later the background has to face the
            // same way, with both forward and right matching.
            rig.Rotate(Vector3.up, 30f);
            Player.Frame();
            Transform background = GameObject.Find("parent camera").transform;
            Assert.Equal(rig.forward, background.forward);
            Assert.Equal(rig.right, background.right);
        }

        [Fact]
        public void ChangeTypesComeTwoSwapsThenFormesAfterGrowingSwapCounts()
        {
            Player.Load(1);
            Player.Frame();
            TickScript tick = Find<TickScript>("Cube");
            // This calls ComputeChangeType 20 times in a row and keeps only the first character of
            // each result.
            string order = string.Concat(Enumerable.Range(0, 20).Select(i => tick.ComputeChangeType()[0]));
            // The F entries come after two, then three, then four P entries, and the rest are all
            // P.
            Assert.Equal("PPFPPPFPPPPFPPPPPPPP", order);
        }

        [Fact]
        public void IntervalTickFollowsGameOverPiecesAndLevel()
        {
            Player.Load(1);
            Player.Frame();
            TickScript tick = Find<TickScript>("Cube");
            // After one frame the interval is still 0. Six frames in, it reads 4.25.
            Assert.Equal(0f, tick.m_IntervalTick);
            Player.Wait(0.1f);
            Assert.Equal(4.25f, tick.m_IntervalTick);
            tick.m_CurrentLevel = 4;
            // At level 4 the expected value is 4 / 1.1 + 0.25, about 3.8864, compared to 4 decimal
            // places.
            Assert.Equal(4f / 1.1f + 0.25f, tick.m_IntervalTick, 4);
            tick.m_GameIsOver = true;
            Assert.Equal(float.PositiveInfinity, tick.m_IntervalTick);
        }

        [Fact]
        public void SpawnsComeFasterAtTwoFifthsAndFourFifthsOfTheLevel()
        {
            // No scene is loaded and no frame runs, so Start never runs on this script. The object
            // stays in Player.s_Objects until the next Player.Load.
            TickScript tick = new GameObject("tick").AddComponent<TickScript>();
            // The spawn gap drops from 3 to 2 ticks between 7 and 8 checked pieces, and from 2 to
            // 1 between 15 and 16.
            foreach (var (checkedPieces, ticks) in new[] { (7, 3), (8, 2), (15, 2), (16, 1) })
            {
                tick.m_LevelCheckedPiecesCount = checkedPieces;
                Assert.Equal(ticks, tick.m_TickCountBetweenSpawns);
            }
        }

        [Fact]
        public void TableComesBackAfterFourLeftTurnsAndUpThenDown()
        {
            Player.Load(1);
            Player.Frame();
            CubeFaceTable table = Find<CubeFaceTable>("Cube");
            Transform[] start = table.m_Faces.ToArray();
            // Four left turns bring the side faces back round, and up followed by down cancel out,
            // so the table ends in its starting order.
            foreach (string direction in new[] { "left", "left", "left", "left", "up", "down" })
                table.UpdateTable(direction);
            Assert.Equal(Names(start), Names(table.m_Faces.ToArray()));
        }
    }
}
