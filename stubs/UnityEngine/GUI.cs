// Stand-in for the Unity engine (Unity can't be had here): the immediate-mode GUI. In place of a renderer,
// each frame's draws are kept in GUI.draws, so that a run can print the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public class Draw
        {
            public string texture;
            public Rect rect;
            public float alpha;
            public bool button;
        }

        public static GUISkin skin = new GUISkin();
        public static Color color = new Color(1, 1, 1, 1);
        public static List<Draw> draws = new List<Draw>();
        static Stack<Rect> groups = new Stack<Rect>();

        public static void DrawTexture(Rect position, Texture2D image)
        {
            Add(position, image, false);
        }

        // True on the frame when a tap falls inside the button.
        public static bool Button(Rect position, string text)
        {
            // Button text is ignored and only the background's name is recorded, so a null
            // background throws here, while Unity still draws the label.
            Rect place = Add(position, skin.button.normal.background, true);
            Vector3? tap = Input.touch;
            return tap != null && tap.Value.x >= place.x && tap.Value.x < place.x + place.width
                && tap.Value.y >= place.y && tap.Value.y < place.y + place.height;
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(Place(position));
        }

        public static void EndGroup()
        {
            groups.Pop();
        }

        // Rects inside a group are offset by it.
        static Rect Place(Rect position)
        {
            if (groups.Count > 0)
            {
                position.x += groups.Peek().x;
                position.y += groups.Peek().y;
            }
            return position;
        }

        static Rect Add(Rect position, Texture2D image, bool button)
        {
            Rect place = Place(position);
            draws.Add(new Draw { texture = image.name, rect = place, alpha = color.a, button = button });
            return place;
        }
    }
}
