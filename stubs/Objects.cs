// A plain stand-in for part of the Unity engine, not the engine: objects and components.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object obj) => (object)obj != null && !obj.destroyed;

    // Copies the object with its components; the copy is active.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = new GameObject(original.name + "(Clone)") { layer = original.layer };
        copy.transform.position = position;
        foreach (Component component in original.components.Skip(1))
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            clone.awoken = clone.started = false;
            copy.components.Add(clone);
        }
        return copy;
    }

    // The scripts destroy game objects only.
    public static void Destroy(Object obj)
    {
        // Destruction takes effect at once here, unlike Unity, which delays it until the end of
        // the frame. Unity also accepts a component; here one fails the cast.
        GameObject gameObject = (GameObject)obj;
        Engine.objects.Remove(gameObject);
        gameObject.destroyed = true;
        gameObject.components.ForEach(component => component.destroyed = true);
    }

    public static T FindObjectOfType<T>() where T : Object => Engine.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform => (Transform)components[0];

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    /// <summary>
    /// Only the flag changes, unlike Unity, whose SetActive also sends OnEnable or OnDisable to the
    /// object's behaviours.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    internal bool awoken, started;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine)
    {
        Engine.Coroutine coroutine = new Engine.Coroutine { owner = this, body = routine };
        Engine.coroutines.Add(coroutine);
        Engine.Resume(coroutine);
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AudioClip : Object
{
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    public float pitch = 1;
    public bool loop;
    public bool isPlaying { get; private set; }

    // There is no speaker: playing writes the clip's name.
    public void Play()
    {
        isPlaying = true;
        System.Console.WriteLine("sound: " + clip?.name);
    }
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
    internal string state;

    public void SetTrigger(string name) => parameters[name] = true;

    public void SetBool(string name, bool value) => parameters[name] = value;

    public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

    public void Play(string stateName) => state = stateName;
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}
