// The Unity player's part: loads the menu scene, then runs frames on typed commands
// (left, right, up, down, swipe DX DY, tap X Y, wait S, look) until the input ends.
using System;
using System.Globalization;
using UnityEngine;

namespace Garmeria.Example
{
    public static class Program
    {
        /// <summary>
        /// Register adds the builders for indices 0 and 1 before Load(0) asks for the menu. The
        /// loop runs one command per line and stops when ReadLine returns null at the end of input.
        /// </summary>
        public static void Main()
        {
            Scenes.Register();
            Player.Load(0);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries lets any run of spaces split the words. A blank line gives no
                // words, so the switch sees an empty string and no case runs, just as for an
                // unknown word.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (words.Length > 0 ? words[0] : "")
                {
                    case "left":
                        Player.Frame(KeyCode.LeftArrow);
                        break;
                    case "right":
                        Player.Frame(KeyCode.RightArrow);
                        break;
                    case "up":
                        Player.Frame(KeyCode.UpArrow);
                        break;
                    case "down":
                        Player.Frame(KeyCode.DownArrow);
                        break;
                    case "swipe":
                        // A Moved touch at the screen centre that carries the typed offset as its
                        // delta: swipe -300 0 gives deltaPosition (-300, 0). Both numbers must be
                        // given.
                        Player.Frame(touch: new Touch { phase = TouchPhase.Moved, position = new Vector2(Screen.width / 2f, Screen.height / 2f), deltaPosition = new Vector2(Number(words[1]), Number(words[2])) });
                        break;
                    case "tap":
                        Player.Frame(touch: new Touch { phase = TouchPhase.Began, position = new Vector2(Number(words[1]), Number(words[2])) });
                        break;
                    case "wait":
                        Player.Wait(Number(words[1]));
                        break;
                    case "look":
                        Look();
                        break;
                }
            }
        }

        static float Number(string word)
        {
            // The invariant culture keeps 0.5 a decimal whatever the system locale. Text that is
            // not a number makes float.Parse throw.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        // Each enabled renderer on screen (screen x and y, depth, forward, alpha), then each text.
        static void Look()
        {
            foreach (GameObject obj in Player.s_Objects)
            {
                Renderer renderer = obj.GetComponent<Renderer>();
                Vector3 screen = Camera.main.WorldToScreenPoint(obj.transform.position);
                // On screen means in front of the camera (positive depth) and inside the screen
                // rectangle, edges included.
                if (renderer && renderer.enabled && screen.z > 0f && screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height)
                {
                    // Sprites keep their colour on the renderer, and other renderers keep it on
                    // their material.
                    float alpha = renderer is SpriteRenderer sprite ? sprite.color.a : renderer.material.color.a;
                    Console.WriteLine("[look] " + Path(obj.transform) + " at " + MathF.Round(screen.x) + " " + MathF.Round(screen.y) + " depth " + Vector3.Show(screen.z) + " forward " + obj.transform.forward + " alpha " + Vector3.Show(alpha));
                }
            }
            // A second pass, so every text line comes after all the renderer lines.
            foreach (GameObject obj in Player.s_Objects)
            {
                if (obj.GetComponent<TextMesh>())
                    Console.WriteLine("[look] " + obj.name + ": " + obj.GetComponent<TextMesh>().text);
            }
        }

        static string Path(Transform transform)
        {
            // Walks up to the root, so a face named front under Cube prints as Cube/front.
            return transform.parent ? Path(transform.parent) + "/" + transform.name : transform.name;
        }
    }
}
