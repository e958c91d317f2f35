/*
 * Small builders that the layout methods combine: each one creates a named GameObject under a
 * parent, adds one component, sets a few values and returns it. Sprites, sounds and prefabs are
 * loaded from Resources by path.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers that lay out a screen the way its scene file would: objects, components, values and the
/// buttons' calls. Art and sound are blank placeholders loaded by path.
/// </summary>
public static partial class Layouts
{
    static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false keeps the local position, rotation and scale as they are,
            // so any localPosition set later is relative to the parent.
            go.transform.SetParent(parent.transform, false);
        }
        // The active flag is applied after parenting, and a child set active still stays hidden
        // while its parent is inactive.
        go.SetActive(active);
        return go;
    }

    static T Node<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Node(name, parent, active).AddComponent<T>();
    }

    static Sprite Art(string path)
    {
        // Resources.Load returns null when nothing is at the path, and the as cast turns a wrong
        // type into null, so a missing asset leaves an empty field instead of throwing.
        return Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    static AudioClip Sound(string name)
    {
        return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Node<Text>(name, parent);
        label.text = text;
        return label;
    }

    static TextMeshProUGUI FancyLabel(string name, GameObject parent)
    {
        return Node<TextMeshProUGUI>(name, parent);
    }

    static Image Picture(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Node<Image>(name, parent, active);
        if (sprite != null)
        {
            image.sprite = Art(sprite);
        }
        return image;
    }

    /// <summary>A button whose click calls target.method(arguments), as a scene's persistent call.</summary>
    static Button Press(string name, GameObject parent, Object target, string method, params object[] arguments)
    {
        Button button = Node<Button>(name, parent);
        Wire(button, target, method, arguments);
        return button;
    }

    static Button Wire(Button button, Object target, string method, params object[] arguments)
    {
        button.onClick.AddPersistentListener(target, method, arguments);
        return button;
    }

    /// <summary>A dialog box: the Dialog component with its animation, tagged "Dialog".</summary>
    static T DialogBox<T>(string name, GameObject parent, bool active = false) where T : Component
    {
        // Dialog boxes start inactive unless asked otherwise.
        GameObject box = Node(name, parent, active);
        box.tag = "Dialog";
        box.AddComponent<Animation>();
        box.AddComponent<Dialog>();
        return box.AddComponent<T>();
    }

    static Sprite[] Avatars(int first, int last)
    {
        // The count is last - first + 1, so both ends are included: Avatars(5, 8) loads avatars 5,
        // 6, 7 and 8.
        return Enumerable.Range(first, last - first + 1).Select(i => Art("Avatar/avatar " + i)).ToArray();
    }

    static Image[] Cards(string name, GameObject parent, int count, int shown)
    {
        // Only indexes below shown start active: count 18 with shown 17 leaves index 17 hidden,
        // and equal values show them all.
        return Enumerable.Range(0, count)
            .Select(i => Picture(name + " " + i, parent, "Cards/Deck Back", i < shown))
            .ToArray();
    }

    static GameObject Prefab(string path)
    {
        return Resources.Load(path, typeof(GameObject)) as GameObject;
    }
}
