// Stand-in for the Unity engine (Unity can't be had here): objects, their components and placeholder art and sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a GameObject with its children and components (a script's field values too) into the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here; any other Object throws at the cast, unlike
            // Unity, which also clones a component together with its object.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removes at once, unlike Unity, which destroys at the end of the frame; the object
            // also stays non-null afterwards, where Unity's destroyed objects compare equal to
            // null.
            DestroyImmediate(obj);
        }

        // Takes a GameObject and its children out of the scene.
        public static void DestroyImmediate(Object obj)
        {
            ((GameObject)obj).transform.Detach();
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject found in Application.Objects())
            {
                T component = found.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        // A new object stands in the scene; a prefab is one that the host takes out of Application.scene.
        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Application.scene.Add(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent here, unlike Unity, which calls it as the component is added to an
            // active object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                    return (T)component;
            }
            return null;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.tag = tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
                copy.components.Add(component.Clone(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

        internal Component Clone(GameObject owner)
        {
            // A shallow copy: references into the original hierarchy are kept, where Unity remaps
            // them to the copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Application.StartCoroutine(routine);
        }
    }

    // Enumerates its children.
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keepPosition = position;
                Quaternion keepRotation = rotation;
                Detach();
                parentTransform = value;
                if (value == null)
                    Application.scene.Add(gameObject);
                else
                    value.children.Add(this);
                position = keepPosition;
                rotation = keepRotation;
            }
        }

        internal void Detach()
        {
            if (parentTransform == null)
                Application.scene.Remove(gameObject);
            else
                parentTransform.children.Remove(this);
        }

        public Vector3 position
        {
            // A parent's localScale plays no part here, unlike Unity, where a parent's scale
            // stretches its children's positions.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        // Turns by Euler angles in degrees about the object's own axes.
        public void Rotate(float x, float y, float z)
        {
            localRotation = localRotation * Quaternion.Euler(x, y, z);
        }
    }

    public class Camera : Component
    {
        // The camera of the object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject found in Application.Objects())
                {
                    if (found.tag == "MainCamera")
                        return found.GetComponent<Camera>();
                }
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    // In place of the speakers, a sound is printed.
    public class AudioSource : Component
    {
        public bool mute;
        public float volume = 1;
        public float pitch = 1;

        public void PlayOneShot(AudioClip clip)
        {
            // Prints even when mute is set, unlike Unity, where a muted source is silent.
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Texture2D : Object
    {
        public Texture2D(string name) { this.name = name; }
    }

    public class Material : Object
    {
    }
}
