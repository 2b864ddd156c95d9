// Engine stand-in (not Unity): the immediate-mode GUI. One OnGUI pass a frame; every texture,
// label, button, toggle and gizmo sphere is recorded with its screen rectangle for the host to show,
// and buttons and toggles answer the host's click.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    /// <summary>One thing drawn in a frame, in screen coordinates.</summary>
    public class GuiItem
    {
        public string kind, name;
        public Rect rect;
        public float rotation;
        public bool on;
        public GUIStyle style;

        public override string ToString()
        {
            if (kind == "sphere") return kind + " " + name;
            var line = kind + " " + name + (kind == "toggle" ? (on ? " on " : " off ") : " ") + rect;
            if (Math.Abs(rotation) > 0.01f) line += $" rot {rotation:0.#}";
            var picture = style?.normal.background;
            return picture ? line + " " + picture.name : line;
        }
    }

    public static class GUI
    {
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static Vector2 offset;
        static List<GuiItem> drawing = new List<GuiItem>();
        internal static Vector2? click;
        public static GUISkin skin;
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        /// <summary>What the last frame drew.</summary>
        public static List<GuiItem> items { get; private set; } = new List<GuiItem>();

        /// <summary>A click at a screen point, answered in the next frame by the first control it hits.</summary>
        public static void ClickAt(float x, float y) => click = new Vector2(x, y);

        internal static void Reset()
        {
            items = new List<GuiItem>();
            click = null;
        }

        internal static void BeginPass()
        {
            drawing = new List<GuiItem>();
            groups.Clear();
            offset = default;
            matrix = Matrix4x4.identity;
            color = Color.white;
        }

        internal static void EndPass() => items = drawing;

        internal static GuiItem Record(string kind, string name, Rect r, GUIStyle style = null)
        {
            // Only the matrix's angle is kept. Unlike Unity, the rectangle is not moved or scaled
            // by GUI.matrix.
            var item = new GuiItem { kind = kind, name = name, rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height), rotation = matrix.angle, style = style };
            drawing.Add(item);
            return item;
        }

        static bool Hit(GuiItem item)
        {
            if (click is not Vector2 p || !item.rect.Contains(p)) return false;
            click = null;
            return true;
        }

        static string Name(GUIStyle style, string text) => style.name.Length > 0 ? style.name : text;

        public static void DrawTexture(Rect position, Texture image) => Record("texture", image ? image.name : "none", position);
        public static void Label(Rect position, string text, GUIStyle style) => Record("label", text, position);
        /// <summary>
        /// A button fires when the recorded click point lies inside it. Unity's button fires when
        /// the mouse is released over it after a press.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) => Hit(Record("button", Name(style, text), position, style));

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            var item = Record("toggle", Name(style, text), position, style);
            item.on = Hit(item) ? !value : value;
            return item.on;
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(offset);
            // Only the offset is applied; Unity also clips a group's contents to its rectangle.
            offset = new Vector2(offset.x + position.x, offset.y + position.y);
        }

        public static void EndGroup() => offset = groups.Pop();

        internal static Vector2 Offset => offset;
    }

    public static class GUIUtility
    {
        /// <summary>Turns the GUI matrix about a point of the current group.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            float px = pivotPoint.x + GUI.Offset.x, py = pivotPoint.y + GUI.Offset.y;
            GUI.matrix = Matrix4x4.Translate(px, py) * Matrix4x4.Rotate(angle) * Matrix4x4.Translate(-px, -py) * GUI.matrix;
        }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) =>
            GUI.Record("sphere", $"{center.x:0.##} {center.y:0.##} {center.z:0.##} {radius:0.##}", default);
    }
}
