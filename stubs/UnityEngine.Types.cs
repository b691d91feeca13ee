// Stand-in for the value types, components and attributes of the Unity engine (UnityEngine) that the
// project uses: plain replacements with only the members that it calls. Sprites are blank placeholders.
using System;

namespace UnityEngine
{
    /// <summary>A colour with alpha.</summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color magenta => new Color(1f, 0f, 1f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f, 1f);
    }

    /// <summary>A point or a set of Euler angles.</summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>A rotation, held as its Euler angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    /// <summary>A rectangle in pixels.</summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Float maths.</summary>
    public static class Mathf
    {
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    /// <summary>An orthographic camera; the host sets its pixelRect to the screen's size.</summary>
    public class Camera : Behaviour
    {
        public Rect pixelRect;
        public float orthographicSize = 5f;

        public float aspect => pixelRect.width / pixelRect.height;
    }

    /// <summary>A blank placeholder sprite: the art is missing, so it is only a name.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>Draws a sprite in the world.</summary>
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>Alpha and input settings for a group of UI elements.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>Makes a private field serialized.</summary>
    public class SerializeField : Attribute
    {
    }

    /// <summary>Serializes a field by reference, so a list may hold subclasses.</summary>
    public class SerializeReference : Attribute
    {
    }

    /// <summary>A header above a field in the editor.</summary>
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>Names a component that the class needs on its object.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    /// <summary>Base of the attributes that change how the editor draws a field.</summary>
    public abstract class PropertyAttribute : Attribute
    {
    }
}
