// The two scenes of the game, as the Unity player would load them from the build (index 0 the
// menu, 1 the game), written as plain C#: no scene files. The art is blank placeholders.
using UnityEngine;

namespace Garmeria.Example
{
    public static class Scenes
    {
        /// <summary>
        /// Every cube face and every form gets one art child for each of these six names, but faces
        /// start on s_Shapes[i % 3], so only the first three shapes are used at the start.
        /// </summary>
        static readonly string[] s_Shapes = { "circle", "square", "triangle", "cross", "star", "clover" };

        public static void Register()
        {
            Player.AddScene(0, BuildMenu);
            Player.AddScene(1, BuildGame);
        }

        static void BuildMenu()
        {
            // With no parent, the menu camera sits at world (0, 0, -10) facing +z, with an
            // orthographic half-height of 10 units.
            GameObject camera = MainCamera(null);
            // As a child of the camera one unit in front of it, the fade moves with the camera.
            // Its alpha starts at 0.
            GameObject fade = Make("white fade", camera.transform, new Vector3(0f, 0f, 1f));
            fade.AddComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
            fade.AddComponent<WhiteFade>();

            GameObject cube = Make("menu cube", null, new Vector3(0f, -2f, 0f));
            cube.AddComponent<Renderer>();
            InputScriptMenu input = cube.AddComponent<InputScriptMenu>();
            input.TargetTransform = Make("menu cube target", null, Vector3.zero).transform;
            input.rotationCurve = Linear();

            // cubeRight's clip calls particleBurst and the face gets TriggerParticles. cubeLeft
            // and cubeDown call ParticleBurst and get TriggerParticlesDisplayBitmap, so each event
            // name goes with the component added to that face.
            GameObject right = MenuFace("cubeRight", cube.transform, Vector3.left, "particleBurst");
            // GetComponentInChildren finds the beam child that MenuFace added, since the face
            // itself has no ParticleSystem.
            right.AddComponent<TriggerParticles>().associatedBeam = right.GetComponentInChildren<ParticleSystem>();
            input.cubeRight = right.transform;
            input.cubeLeft = MenuFace("cubeLeft", cube.transform, Vector3.right, "ParticleBurst").transform;
            input.cubeDown = MenuFace("cubeDown", cube.transform, Vector3.up, "ParticleBurst").transform;
            foreach (Transform face in new[] { input.cubeLeft, input.cubeDown })
                face.gameObject.AddComponent<TriggerParticlesDisplayBitmap>().associatedBeam = face.GetComponentInChildren<ParticleSystem>();

            GameObject title = Make("title cube", null, new Vector3(0f, 5f, 0f));
            title.AddComponent<TitleCube>();
            // A 2-unit box around (0, 5, 0). On a screen 1080 pixels high with a 10-unit
            // half-height, there are 54 pixels per unit, so the box covers screen y 756 to 864.
            title.AddComponent<Collider>().size = new Vector3(2f, 2f, 2f);
            title.AddComponent<Renderer>();
        }

        static void BuildGame()
        {
            // The game camera hangs under a rig at the origin, so its world position matches the
            // menu camera's (0, 0, -10).
            GameObject camera = MainCamera(Make("camera rig", null, Vector3.zero).transform);
            SoundControl sound = camera.AddComponent<SoundControl>();
            sound.BGMUSIC = new AudioClip { name = "BGMUSIC" };
            sound.TICK = new AudioClip { name = "TICK" };
            sound.LVLUP = new AudioClip { name = "LVLUP" };
            sound.WIN = new AudioClip { name = "WIN" };
            sound.FAIL = new AudioClip { name = "FAIL" };
            camera.AddComponent<ScreenShake>();

            GameObject cube = Make("Cube", null, Vector3.zero);
            cube.AddComponent<Animator>();
            cube.AddComponent<TickScript>();
            CubeFaceTable table = cube.AddComponent<CubeFaceTable>();
            table.changeParticles = Make("changeParticles", cube.transform, Vector3.zero).AddComponent<ParticleSystem>();
            InputScript input = cube.AddComponent<InputScript>();
            input.TargetTransform = Make("empty transform", null, Vector3.zero).transform;
            input.rotationCurve = Linear();
            // Names, outward directions and m_Id share one index, and m_Faces is filled in the
            // same order, so m_Faces[i] is the face whose m_Id is i. The front face points at -z,
            // toward the camera.
            string[] faces = { "front", "right", "back", "left", "up", "down" };
            Vector3[] outward = { -Vector3.forward, Vector3.right, Vector3.forward, Vector3.left, Vector3.up, Vector3.down };
            for (int i = 0; i < 6; ++i)
            {
                GameObject face = Make(faces[i], cube.transform, outward[i] * 0.5f);
                CubeFaceId id = face.AddComponent<CubeFaceId>();
                id.m_Id = i;
                // i % 3 starts the faces as front circle, right square, back triangle, left
                // circle, up square, down triangle.
                id.m_CurrentFace = s_Shapes[i % 3];
                table.m_Faces.Add(face.transform);
                foreach (string shape in s_Shapes)
                    Art("face_" + shape, face.transform, "cubeFace");
                foreach (string beam in new[] { "beam", "beamWrong", "beam_criticalAdd" })
                    Make(beam, face.transform, Vector3.zero).AddComponent<ParticleSystem>();
            }

            // Each spawner is turned so that its -right points at the cube; its stops lie along +right.
            GameObject spawners = Make("spawners", null, Vector3.zero);
            spawners.AddComponent<SpawnFormScript>();
            string[] sides = { "right", "left", "up", "down" };
            // These are turns about z: 0 leaves +right along +x, 180 turns it to -x, 90 to +y and
            // -90 to -y. For example, spawner_up's stop1 at local (8, 0, 0) lands at world (0, 8,
            // 0).
            float[] angles = { 0f, 180f, 90f, -90f };
            for (int s = 0; s < 4; ++s)
            {
                GameObject spawner = Make("spawner_" + sides[s], spawners.transform, Vector3.zero);
                spawner.transform.localRotation = Quaternion.AngleAxis(angles[s], Vector3.forward);
                spawner.AddComponent<SpawnControl>();
                // Forms start 11 units out, and the stops step in toward the cube at 8, 6.5 and 5.
                Make("spawnPoint", spawner.transform, new Vector3(11f, 0f, 0f));
                Make("stop1", spawner.transform, new Vector3(8f, 0f, 0f));
                Make("stop2", spawner.transform, new Vector3(6.5f, 0f, 0f));
                Make("stop3", spawner.transform, new Vector3(5f, 0f, 0f));
                for (int i = 0; i < 4; ++i)
                {
                    GameObject form = Make("form" + i, spawner.transform, new Vector3(11f, 0f, 0f));
                    form.tag = "shape";
                    form.AddComponent<FormScript>().mvmtCurve = Linear();
                    // Setting dash queues a call to endAnim 0.2 seconds later.
                    form.AddComponent<Animator>().AddEvent("dash", "endAnim", 0.2f);
                    form.AddComponent<Collider>();
                    GameObject model = Make("form_anim", form.transform, Vector3.zero);
                    // All six models start disabled, so a form draws nothing at first.
                    foreach (string shape in s_Shapes)
                        Art("form_" + shape, model.transform, "shapeModel").enabled = false;
                }
            }

            GameObject infos = Make("PlayerInfosCamera", null, Vector3.zero);
            infos.AddComponent<PlayerInfosScript>();
            foreach (string text in new[] { "txt_score", "txt_lvl", "txt_life" })
            {
                GameObject display = Make(text, infos.transform, Vector3.zero);
                display.AddComponent<TextMesh>();
                display.AddComponent<Animator>();
            }
            // Only the level text starts filled; score and life start with no text.
            infos.transform.Find("txt_lvl").GetComponent<TextMesh>().text = "lvl 1";
            Make("bandeauxLvlUp", infos.transform, Vector3.zero).AddComponent<Animator>();

            GameObject gameOver = Make("gameOver_background", Make("AdvertCam", null, Vector3.zero).transform, Vector3.zero);
            gameOver.AddComponent<Animator>().AddEvent("appear", "makeActive", 0.5f);
            gameOver.AddComponent<GameOverScreen>();
            Make("score", gameOver.transform, Vector3.zero).AddComponent<TextMesh>();
            // false builds the replay button at (-3, -3) and true the menu button at (3, -3);
            // m_BackToMenu records which one it is.
            foreach (bool toMenu in new[] { false, true })
            {
                GameObject button = Art(toMenu ? "btn_menu" : "btn_replay", gameOver.transform, "Untagged").gameObject;
                button.transform.localPosition = new Vector3(toMenu ? 3f : -3f, -3f, 0f);
                button.AddComponent<Collider>();
                button.AddComponent<GameOverScreenButton>().m_BackToMenu = toMenu;
            }

            // The chain runs background prefab, parent camera (MatchRotation), background camera
            // (ScreenShake), then the background sprite 10 units in front of that camera.
            GameObject parentCamera = Make("parent camera", Make("background prefab", null, Vector3.zero).transform, Vector3.zero);
            parentCamera.AddComponent<MatchRotation>();
            GameObject backgroundCamera = Make("background camera", parentCamera.transform, Vector3.zero);
            backgroundCamera.AddComponent<ScreenShake>();
            GameObject background = Make("background", backgroundCamera.transform, new Vector3(0f, 0f, 10f));
            background.AddComponent<SpriteRenderer>();
            background.AddComponent<BackgroundPulse>();
        }

        static GameObject Make(string name, Transform parent, Vector3 localPosition)
        {
            GameObject obj = new GameObject(name);
            obj.transform.parent = parent;
            // Set after the parent, so the position is always relative to it, or a world position
            // for a null parent.
            obj.transform.localPosition = localPosition;
            return obj;
        }

        static Renderer Art(string name, Transform parent, string tag)
        {
            GameObject obj = Make(name, parent, Vector3.zero);
            obj.tag = tag;
            // Returns the Renderer so callers can switch the art off, as the form models do.
            return obj.AddComponent<Renderer>();
        }

        static GameObject MainCamera(Transform parent)
        {
            GameObject camera = Make("Main Camera", parent, new Vector3(0f, 0f, -10f));
            // Camera.main searches for this tag. A size of 10 makes the screen height span 20
            // world units.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographicSize = 10f;
            return camera;
        }

        // A face of the menu cube (the one that a turn that way brings to the front) whose "trigger"
        // clip calls `burst` on it, with its beam.
        static GameObject MenuFace(string name, Transform cube, Vector3 outward, string burst)
        {
            GameObject face = Make(name, cube, outward * 0.5f);
            face.AddComponent<Renderer>();
            face.AddComponent<Animator>().AddEvent("trigger", burst, 0.3f);
            Make("beam", face.transform, Vector3.zero).AddComponent<ParticleSystem>();
            return face;
        }

        static AnimationCurve Linear()
        {
            // Keys (0, 0) and (1, 1) give Evaluate(t) = t inside 0 to 1 and hold at 0 or 1
            // outside, so 0.25 gives 0.25 and 1.5 gives 1.
            return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        }
    }
}
