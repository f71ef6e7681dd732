// A plain stand-in for the Unity engine's objects, which can't be had here: scene objects, components and
// meshes only hold what is set on them; nothing is rendered. Only the members that the project's files and
// the example call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        public int layer;
        public Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // The transform is not put in the component list, so GetComponent<Transform>() gives
            // null in this stub, unlike Unity, which returns it.
            transform = new Transform { gameObject = this, name = name };
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.Find(c => c is T) as T;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string childName)
        {
            // Matches a direct child's name only, unlike Unity, which also follows a path of names
            // split by '/'.
            return children.Find(c => c.name == childName);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public Vector4[] tangents;
        public int[] triangles;

        public Mesh()
        {
            Clear();
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            uv = new Vector2[0];
            tangents = new Vector4[0];
            triangles = new int[0];
        }

        /// <summary>
        /// This and RecalculateBounds do nothing in this stub, unlike Unity, which computes normals
        /// and bounds from the vertices and triangles.
        /// </summary>
        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }

    public class Material : Object
    {
    }

    public static class Resources
    {
        // Loads a material when the app's output holds Resources/<path>.mat.
        public static Object Load(string path)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".mat")))
                return null;
            return new Material { name = Path.GetFileName(path) };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
